/*
 * Module model for the forgot-password page. It carries an error message and a success message
 * together, plus a return URL and portal settings.
 */
using GALREVAN.Framework.MvcModules;
using GALREVAN.PortalMng.Business.Models;

namespace GALREVAN.MvcModules.UserAuth.Models.UserAuthentication;

public class UserForgotPasswordViewModel : ModuleViewModel
{
    public string ErrorMessage { get; set; }
    public string SuccessMessage { get; set; }
    public string ReturnUrl { get; set; }
    public WebPortalSetting PortalSetting { get; set; }
}
