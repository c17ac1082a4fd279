// Stand-in for the portal's module base library (GALREVAN.PortalModules.Base), which cannot be had here.
using System;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Weikio.PluginFramework.Abstractions;
using GALREVAN.Framework.MvcModules;
using GALREVAN.PortalMng.Business.Models;

namespace GALREVAN.PortalModules.Base.Business;

public abstract class BaseModuleComponent(IServiceProvider serviceProvider, IPluginCatalog pluginCatalog,
    IPortalSettingService portalSettingService, TenantSettings tenantSettings) : BaseMvcComponent(tenantSettings)
{
    public abstract Task<IViewComponentResult> InvokeAsync(string moduleViewModel);

    protected Task<ModuleViewModel> Process(string moduleViewModel) =>
        Task.FromResult(string.IsNullOrWhiteSpace(moduleViewModel)
            ? new ModuleViewModel()
            : JsonSerializer.Deserialize<ModuleViewModel>(moduleViewModel, JsonSerializerOptions.Web));

    protected Task<WebPortalSetting> GetPortalSetting() =>
        GetPortalSetting(Guid.Parse(serviceProvider.GetRequiredService<IConfiguration>()["ApiSettings:ApplicationId"]));

    protected Task<WebPortalSetting> GetPortalSetting(Guid appId) => portalSettingService.GetPortalSetting(appId);
}
