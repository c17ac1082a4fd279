/*
 * Module model for the registration page. It combines two profile shapes, the user detail, a user
 * type and portal settings with an error and return URL. The register test expects gender 1
 * ticked.
 */
using GALREVAN.Framework.MvcModules;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.Identity.Entities.Enums;
using GALREVAN.Identity.Models.UserModels.UserInfo;
using GALREVAN.PortalMng.Business.Models;

namespace GALREVAN.MvcModules.UserAuth.Models.UserAuthentication;

public class UserRegisterViewModel : ModuleViewModel
{
    public string ErrorMessage { get; set; }
    public string ReturnUrl { get; set; }
    public UserProfile UserProfile { get; set; }
    public UserProfile2 UserProfile2 { get; set; }
    public UserDetail UserDetail { get; set; }
    public UserTypeEnum TypeObj { get; set; }
    public WebPortalSetting PortalSetting { get; set; }
}
