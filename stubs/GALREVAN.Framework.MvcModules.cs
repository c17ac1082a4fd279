// Stand-in for the maker's MVC module library (GALREVAN.Framework.MvcModules), which cannot be had here.
using System;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using GALREVAN.PortalMng.Business.Models;

namespace GALREVAN.Framework.MvcModules
{
    public class TenantSettings
    {
        public string Area { get; set; }
    }

    public class ModuleViewModel
    {
        public string ViewTemplate { get; set; }
    }

    public interface IPortalSettingService
    {
        Task<WebPortalSetting> GetPortalSetting(Guid appId);
    }

    public class PortalSettingService(IConfiguration configuration) : IPortalSettingService
    {
        public Task<WebPortalSetting> GetPortalSetting(Guid appId) =>
            Task.FromResult(configuration.GetSection($"PortalSettings:{appId}").Get<WebPortalSetting>());
    }

    public abstract class BaseMvcComponent(TenantSettings tenantSettings) : ViewComponent
    {
        protected string GetViewPath(ModuleViewModel module, string folder, string defaultView) =>
            string.IsNullOrEmpty(module?.ViewTemplate)
                ? $"~/Views/PortalModules/{folder}/{defaultView}"
                : $"~/Areas/{tenantSettings.Area}/Views/PortalModules/{folder}/{module.ViewTemplate}";

        protected Guid? GetUserId() =>
            Guid.TryParse(UserClaimsPrincipal.FindFirstValue(ClaimTypes.NameIdentifier), out var id) ? id : null;
    }
}

namespace GALREVAN.Framework.MvcModules.Controllers
{
    public abstract class BaseMvcController(TenantSettings tenantSettings) : Controller;
}
