/*
 * Module model for the change-password page, carrying an error, a return URL and a title.
 */
using GALREVAN.Framework.MvcModules;

namespace GALREVAN.MvcModules.UserAuth.Models.UserAuthentication;

public class UserChangePasswordViewModel : ModuleViewModel
{
    public string ErrorMessage { get; set; }
    public string ReturnUrl { get; set; }
    public string Title { get; set; }
}
