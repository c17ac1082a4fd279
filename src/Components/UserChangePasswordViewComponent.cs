/*
 * Renders the change-password module. It resolves the module model through the base Process step
 * and maps it onto a change-password view model. It then adds the "title", "error" and "returnUrl"
 * query string values, so the view gets a heading, a message and a return address straight from
 * the request.
 */
using Microsoft.AspNetCore.Mvc;
using Weikio.PluginFramework.Abstractions;
using System;
using System.Threading.Tasks;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.MvcModules;
using GALREVAN.MvcModules.UserAuth.Models.UserAuthentication;
using GALREVAN.PortalModules.Base.Business;
using System.Web;

namespace GALREVAN.MvcModules.UserAuth.Components
{
    public class UserChangePasswordViewComponent : BaseModuleComponent
    {
        public UserChangePasswordViewComponent(IServiceProvider serviceProvider, IPluginCatalog pluginCatalog, IPortalSettingService portalSettingService, TenantSettings tenantSetting) : base(serviceProvider, pluginCatalog, portalSettingService, tenantSetting)
        {
        }

        public override async Task<IViewComponentResult> InvokeAsync(string moduleViewModel)
        {
            var titleMessage = HttpContext.Request.Query["title"];
            var errorMessage = HttpContext.Request.Query["error"];
            var returnUrl = HttpContext.Request.Query["returnUrl"];

            // Process turns the string module input into a ModuleViewModel, and both the mapping
            // and the view-path lookup below use its result.
            var viewModel = await Process(moduleViewModel);
            var model = AutoMapperUtils.AutoMap<ModuleViewModel, UserChangePasswordViewModel>(viewModel);
            model.ErrorMessage = errorMessage;
            model.ReturnUrl = returnUrl;
            model.Title = titleMessage;

            var view = GetViewPath(viewModel, "UserChangePassword", "UserChangePassword.cshtml");
            return View(view, model);
        }
    }
}
