/*
 * Renders the registration module. It parses the application id from configuration, resolves the
 * module model through Process and loads that application's portal setting. It then builds a
 * register view model carrying the query-string error and return URL, empty profile objects, and
 * preset gender and user type values.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System;
using System.Threading.Tasks;
using Weikio.PluginFramework.Abstractions;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.MvcModules;
using GALREVAN.Identity.Entities.Enums;
using GALREVAN.MvcModules.UserAuth.Models.UserAuthentication;
using GALREVAN.PortalMng.Business.Models;
using GALREVAN.PortalModules.Base.Business;
using System.Web;

namespace GALREVAN.MvcModules.UserAuth.Components
{
    public class UserRegisterViewComponent : BaseModuleComponent
    {
        private readonly IConfiguration _configuration;

        public UserRegisterViewComponent(IServiceProvider serviceProvider, IPluginCatalog pluginCatalog, IPortalSettingService portalSettingService, TenantSettings tenantSetting, IConfiguration configuration) 
            : base(serviceProvider, pluginCatalog, portalSettingService, tenantSetting)
        {
            _configuration = configuration;
        }

        public override async Task<IViewComponentResult> InvokeAsync(string moduleViewModel)
        {
            // Guid.Parse throws when ApiSettings:ApplicationId is missing or malformed, and this
            // happens before any other work.
            var appId = Guid.Parse(_configuration["ApiSettings:ApplicationId"]);
            var errorMessage = HttpContext.Request.Query["error"];
            var returnUrl = HttpContext.Request.Query["returnUrl"];
            var viewModel = await Process(moduleViewModel);

            var baseSetting = await GetPortalSetting(appId);
            var portalSetting = baseSetting as WebPortalSetting;

            var model = AutoMapperUtils.AutoMap<ModuleViewModel, UserRegisterViewModel>(viewModel);
            model.ErrorMessage = errorMessage;
            model.ReturnUrl = returnUrl;
            // These are fresh empty instances, so nested profile and detail members are non-null
            // when the view reads them.
            model.UserProfile2 = new Identity.Models.UserModels.UserInfo.UserProfile2();
            model.UserProfile = new Identity.Models.UserModels.UserInfo.UserProfile();
            // Gender starts at 1 and TypeObj starts at Staff, so every new registration form is
            // preset to these values.
            model.UserDetail = new Identity.DB.Entities.UserDetail() { Gender = 1 };
            model.TypeObj = UserTypeEnum.Staff;
            model.PortalSetting = portalSetting;
            // The same name feeds both the view key and the file name "UserRegister.cshtml" that
            // are passed to GetViewPath.
            var viewName = "UserRegister";
            var view = GetViewPath(viewModel, viewName, $"{viewName}.cshtml");
            return View(view, model);
        }
    }
}
