/*
 * Renders the password-recovery module. Process resolves the string module input, and the result
 * is mapped onto a recovery view model. The "error" and "returnUrl" query values and the portal
 * setting are attached before the view chosen by GetViewPath is returned.
 */
using Microsoft.AspNetCore.Mvc;
using Weikio.PluginFramework.Abstractions;
using System;
using System.Threading.Tasks;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.MvcModules;
using GALREVAN.MvcModules.UserAuth.Models.UserAuthentication;
using GALREVAN.PortalModules.Base.Business;
using GALREVAN.PortalMng.Business.Models;
using System.Web;

namespace GALREVAN.MvcModules.UserAuth.Components
{
    public class UserPasswordRecoveryViewComponent : BaseModuleComponent
    {
        public UserPasswordRecoveryViewComponent(IServiceProvider serviceProvider, IPluginCatalog pluginCatalog, IPortalSettingService portalSettingService, TenantSettings tenantSetting) : base(serviceProvider, pluginCatalog, portalSettingService, tenantSetting)
        {
        }

        public override async Task<IViewComponentResult> InvokeAsync(string moduleViewModel)
        {
            var errorMessage = HttpContext.Request.Query["error"];
            var returnUrl = HttpContext.Request.Query["returnUrl"];

            var viewModel = await Process(moduleViewModel);

            // This is fetched without an application id. The as-cast gives null for any setting
            // type other than WebPortalSetting, and the view then receives no portal setting.
            var baseSetting = await GetPortalSetting();
            var portalSetting = baseSetting as WebPortalSetting;

            var model = AutoMapperUtils.AutoMap<ModuleViewModel, UserPasswordRecoveryViewModel>(viewModel);
            model.ErrorMessage = errorMessage;
            model.ReturnUrl = returnUrl;
            model.PortalSetting = portalSetting;

            var view = GetViewPath(viewModel, "UserPasswordRecovery", "UserPasswordRecovery.cshtml");
            return View(view, model);
        }
    }
}
