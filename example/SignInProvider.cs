using GALREVAN.MvcModules.UserAuth;

namespace Example;

/// <summary>A sign-in provider as the portal hands the module one, read from configuration.</summary>
public class SignInProvider : IUiUserAuthenticationProvider
{
    public string ProviderName { get; set; }
    public string Title { get; set; }
    public string ImageUrl { get; set; }
    public string HandleUrl { get; set; }
    public string LogoClass { get; set; }
}
