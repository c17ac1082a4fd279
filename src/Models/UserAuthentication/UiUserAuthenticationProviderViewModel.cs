/*
 * Mirrors the five properties of the example's SignInProvider and describes one sign-in option
 * listed on the login page.
 */
namespace GALREVAN.MvcModules.UserAuth.Models.UserAuthentication;

public class UiUserAuthenticationProviderViewModel
{
    public string ProviderName { get; set; }
    public string Title { get; set; }
    public string ImageUrl { get; set; }
    public string HandleUrl { get; set; }
    public string LogoClass { get; set; }
}
