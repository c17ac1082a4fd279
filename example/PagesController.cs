/*
 * Turns fixed GET routes into view-component results, so each page renders a single component with
 * no view of its own. Form hands the component the JSON text exactly as configuration holds it.
 * Account first deserializes that JSON into a ModuleViewModel, so the account component receives a
 * typed object. The cooperative page passes no arguments, and the sidebar passes an empty
 * SideBarAccountViewModel. SignIn looks a user up by id and issues a persistent sign-in, so the
 * client's later requests carry that identity.
 */
using System.Text.Json;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Mvc;
using GALREVAN.Framework.MvcModules;
using GALREVAN.Identity.Authentication;
using GALREVAN.Identity.Business;
using GALREVAN.MvcModules.UserAuth.Components;
using GALREVAN.MvcModules.UserAuth.Models;

namespace Example;

/// <summary>The portal's pages: each invokes one of the module's components with the module JSON of configuration.</summary>
public class PagesController(IConfiguration configuration, IUserService userService, ISignInManager signInManager) : Controller
{
    /// <summary>
    /// Configuration returns null when the key is absent. Form then passes the null on, while
    /// Account fails because JsonSerializer.Deserialize throws on a null string.
    /// </summary>
    private string Module(string name) => configuration[$"Modules:{name}"];

    /// <summary>
    /// ViewComponent binds arguments by property name, so the anonymous property must be named
    /// moduleViewModel to match the component's InvokeAsync parameter.
    /// </summary>
    private IActionResult Form(Type component, string module) => ViewComponent(component, new { moduleViewModel = Module(module) });

    /// <summary>
    /// JsonSerializerOptions.Web uses camelCase and case-insensitive names, so module JSON such as
    /// {"viewTemplate":"X"} fills ViewTemplate.
    /// </summary>
    private IActionResult Account(string module) => ViewComponent(typeof(UserAccountInformationViewComponent),
        new { moduleViewModel = JsonSerializer.Deserialize<ModuleViewModel>(Module(module), JsonSerializerOptions.Web) });

    [HttpGet("/dang-nhap")]
    public IActionResult Login() => Form(typeof(UserLoginViewComponent), "UserLogin");

    [HttpGet("/dang-ky")]
    public IActionResult Register() => Form(typeof(UserRegisterViewComponent), "UserRegister");

    [HttpGet("/quen-mat-khau")]
    public IActionResult ForgotPassword() => Form(typeof(UserForgotPasswordViewComponent), "UserForgotPassword");

    [HttpGet("/khoi-phuc-mat-khau")]
    public IActionResult PasswordRecovery() => Form(typeof(UserPasswordRecoveryViewComponent), "UserPasswordRecovery");

    [HttpGet("/doi-mat-khau")]
    public IActionResult ChangePassword() => Form(typeof(UserChangePasswordViewComponent), "UserChangePassword");

    [HttpGet("/thong-tin-ca-nhan")]
    public IActionResult AccountInformation() => Account("TraceabilityAccountInformation");

    [HttpGet("/tai-khoan")]
    public IActionResult DefaultAccountInformation() => Account("AccountInformation");

    /// <summary>
    /// No arguments are sent, so this page takes nothing from the Modules configuration.
    /// </summary>
    [HttpGet("/dang-ky-hop-tac-xa")]
    public IActionResult CooperativeRegister() => ViewComponent(typeof(CooperativeFormRegisterComponent));

    [HttpGet("/menu-tai-khoan")]
    public IActionResult SideBar() => ViewComponent(typeof(SideBarAccountComponent), new { viewModel = new SideBarAccountViewModel() });

    /// <summary>Sign-in stand-in: this module has no login handler, so a seeded user is signed in by id.</summary>
    [HttpGet("/sign-in/{userId:guid}")]
    public async Task<IActionResult> SignIn(Guid userId)
    {
        // Guid.Parse throws when ApiSettings:ApplicationId is missing or is not a GUID, so a
        // misconfigured host fails on every sign-in.
        var user = await userService.FindAsync(Guid.Parse(configuration["ApiSettings:ApplicationId"]), userId);
        if (user is null)
        {
            // An id that parses as a GUID but matches no user gets a 404 and no cookie.
            return NotFound();
        }
        // IsPersistent keeps the cookie past the browser session. The empty extra-claims list
        // means the principal holds only what the sign-in manager builds from the user.
        await signInManager.SignInWithClaimsAsync(user, new AuthenticationProperties { IsPersistent = true }, []);
        // LocalRedirect accepts only local URLs, and the tests expect a 302 status from this
        // route.
        return LocalRedirect("/thong-tin-ca-nhan");
    }
}
