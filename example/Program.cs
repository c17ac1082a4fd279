// The portal's part: a short host that loads the Security module as the portal would, with the stand-ins of stubs/.
using Microsoft.AspNetCore.Authentication.Cookies;
using Weikio.PluginFramework.Abstractions;
using GALREVAN.BaseCategory.Business;
using GALREVAN.Dictionary.Business.Province;
using GALREVAN.FileManagementService.Business;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.MvcModules;
using GALREVAN.Identity.Authentication;
using GALREVAN.Identity.Business;
using GALREVAN.MvcModules.UserAuth;
using GALREVAN.MvcModules.UserAuth.Controllers;
using Example;

var builder = WebApplication.CreateBuilder(args);
var services = builder.Services;
// AddApplicationPart adds the module assembly's controllers and views, so
// UserAccountInformationController is routed alongside PagesController.
services.AddControllersWithViews().AddApplicationPart(typeof(UserAccountInformationController).Assembly);
// CookieHelper and SignInManager reach the current response through IHttpContextAccessor, which
// this registration provides.
services.AddHttpContextAccessor();
services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme).AddCookie();
// Get returns null if TenantSettings is absent, and AddSingleton throws at startup on a null
// instance.
services.AddSingleton(builder.Configuration.GetSection("TenantSettings").Get<TenantSettings>());
services.AddSingleton<IPluginCatalog, EmptyPluginCatalog>();
services.AddSingleton<IPortalSettingService, PortalSettingService>();
// As a singleton, the user list and every edit to it are shared by all requests for the host's
// lifetime.
services.AddSingleton<IUserService, UserService>();
services.AddSingleton<IFileService, FileService>();
services.AddSingleton<IFileValidator, FileValidator>();
services.AddSingleton<ISignInManager, SignInManager>();
services.AddSingleton<ICookieHelper, CookieHelper>();
services.AddSingleton<IBaseCategoryService, BaseCategoryService>();
services.AddSingleton<IDistrictRepository, DistrictRepository>();
// Each configured provider is registered as its own instance, so resolving
// IEnumerable<IUiUserAuthenticationProvider> yields them in configuration order. A missing section
// yields none.
foreach (var provider in builder.Configuration.GetSection("SignInProviders").Get<List<SignInProvider>>() ?? [])
{
    services.AddSingleton<IUiUserAuthenticationProvider>(provider);
}

var app = builder.Build();
app.UseStaticFiles();
// This runs before the mapped controllers, so the auth cookie is already turned into User when an
// action executes.
app.UseAuthentication();
app.MapControllers();
app.Run();

public partial class Program;
