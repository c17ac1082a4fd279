/*
 * Module model for the login form. The login test expects Password to be rendered without a value,
 * while Username and RememberMe reflect remembered cookies. UiUserAuthenticationProviders starts
 * empty rather than null.
 */
using System.Collections.Generic;
using GALREVAN.Framework.MvcModules;
using GALREVAN.PortalMng.Business.Models;

namespace GALREVAN.MvcModules.UserAuth.Models.UserAuthentication;

public class UserLoginViewModel : ModuleViewModel
{
    public string Username { get; set; }
    public string Password { get; set; }
    public bool RememberMe { get; set; }
    public string ErrorMessage { get; set; }
    public string ReturnUrl { get; set; }
    public WebPortalSetting PortalSetting { get; set; }
    public List<UiUserAuthenticationProviderViewModel> UiUserAuthenticationProviders { get; set; } = [];
}
