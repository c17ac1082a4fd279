/*
 * Renders the login module. It resolves the module model through Process, fetches the portal
 * setting for the configured application id, and fills a login view model with the query-string
 * error and return URL. It also restores values from the "username" and "password" cookies and
 * adds one display entry for each injected UI authentication provider. The username cookie holds
 * Base64-encoded UTF-8 text.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.MvcModules;
using GALREVAN.MvcModules.UserAuth.Models.UserAuthentication;
using GALREVAN.PortalMng.Business.Models;
using GALREVAN.PortalModules.Base.Business;
using Weikio.PluginFramework.Abstractions;
using System.Web;

namespace GALREVAN.MvcModules.UserAuth.Components
{
    public class UserLoginViewComponent : BaseModuleComponent
    {
        /// <summary>
        /// These are all the registered UI providers supplied by the container, and each one is
        /// projected into a view entry below.
        /// </summary>
        private readonly IEnumerable<IUiUserAuthenticationProvider> _userAuthenticationProviders;
        private readonly IConfiguration _configuration;

        public UserLoginViewComponent(IServiceProvider serviceProvider, IPluginCatalog pluginCatalog,
            IPortalSettingService portalSettingService, TenantSettings tenantSetting,
            IEnumerable<IUiUserAuthenticationProvider> userAuthenticationProviders, IConfiguration configuration)
            : base(serviceProvider, pluginCatalog, portalSettingService, tenantSetting)
        {
            _userAuthenticationProviders = userAuthenticationProviders;
            _configuration = configuration;
        }

        public override async Task<IViewComponentResult> InvokeAsync(string moduleViewModel)
        {
            // Guid.Parse throws if ApiSettings:ApplicationId is missing or is not a GUID, so the
            // page fails before any other work runs.
            var appId = Guid.Parse(_configuration["ApiSettings:ApplicationId"]);
            var errorMessage = HttpContext.Request.Query["error"];
            var returnUrl = HttpContext.Request.Query["returnUrl"];
            var viewModel = await Process(moduleViewModel);

            var baseSetting = await GetPortalSetting(appId);
            var portalSetting = baseSetting as WebPortalSetting;

            var model = AutoMapperUtils.AutoMap<ModuleViewModel, UserLoginViewModel>(viewModel);
            var username = HttpContext.Request.Cookies["username"];
            var password = HttpContext.Request.Cookies["password"];
            if (!String.IsNullOrEmpty(username))
            {
                // This decodes Base64 UTF-8, e.g. "YWxpY2U=" becomes "alice". A cookie that is not
                // valid Base64 makes Convert.FromBase64String throw a FormatException.
                model.Username = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(username));
            }
            // Remember-me is set only when both cookies are non-empty. The password cookie is
            // checked only for presence, and its content is never copied into the model.
            if (!String.IsNullOrEmpty(username) && !String.IsNullOrEmpty(password))
            {
                model.RememberMe = true;
            }
            model.ErrorMessage = errorMessage;
            model.ReturnUrl = returnUrl;
            model.PortalSetting = portalSetting;

            // With no providers, the list keeps whatever the mapped model holds. Otherwise ToList
            // takes a snapshot of the five display fields of each provider.
            if (_userAuthenticationProviders != null && _userAuthenticationProviders.Any())
            {
                model.UiUserAuthenticationProviders = _userAuthenticationProviders.Select(x => new UiUserAuthenticationProviderViewModel
                {
                    ProviderName = x.ProviderName,
                    ImageUrl = x.ImageUrl,
                    HandleUrl = x.HandleUrl,
                    Title = x.Title,
                    LogoClass = x.LogoClass
                }).ToList();
            }

            var view = GetViewPath(viewModel, "UserLogin", "UserLogin.cshtml");
            return View(view, model);
        }
    }
}
