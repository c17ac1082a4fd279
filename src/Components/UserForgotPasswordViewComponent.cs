/*
 * Renders the forgot-password module. Process resolves the string module input, and the result is
 * mapped onto a forgot-password view model. The "error", "success" and "returnUrl" query values
 * and the portal setting are then attached before the view chosen by GetViewPath is returned.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.MvcModules;
using GALREVAN.MvcModules.UserAuth.Models.UserAuthentication;
using GALREVAN.PortalModules.Base.Business;
using Weikio.PluginFramework.Abstractions;
using GALREVAN.PortalMng.Business.Models;
using System.Web;

namespace GALREVAN.MvcModules.UserAuth.Components
{
    public class UserForgotPasswordViewComponent : BaseModuleComponent
    {
        public UserForgotPasswordViewComponent(IServiceProvider serviceProvider, IPluginCatalog pluginCatalog, IPortalSettingService portalSettingService, TenantSettings tenantSetting)
            : base(serviceProvider, pluginCatalog, portalSettingService, tenantSetting)
        {
        }

        public override async Task<IViewComponentResult> InvokeAsync(string moduleViewModel)
        {
            var errorMessage = HttpContext.Request.Query["error"];
            // Both messages come straight from the query string, so the view shows whatever values
            // the redirecting request put there.
            var successMessage = HttpContext.Request.Query["success"];
            var returnUrl = HttpContext.Request.Query["returnUrl"];
            var viewModel = await Process(moduleViewModel);

            // This is called without an application id, unlike the login and register components.
            // The as-cast leaves PortalSetting null when the returned setting is not a
            // WebPortalSetting.
            var baseSetting = await GetPortalSetting();
            var portalSetting = baseSetting as WebPortalSetting;

            var model = AutoMapperUtils.AutoMap<ModuleViewModel, UserForgotPasswordViewModel>(viewModel);
            model.ErrorMessage = errorMessage;
            model.SuccessMessage = successMessage;
            model.ReturnUrl = returnUrl;
            model.PortalSetting = portalSetting;

            var view = GetViewPath(viewModel, "UserForgotPassword", "UserForgotPassword.cshtml");
            return View(view, model);
        }
    }
}
