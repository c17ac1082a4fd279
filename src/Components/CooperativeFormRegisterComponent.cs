/*
 * Builds the cooperative registration form and renders it into a fixed Razor view. The application
 * id from configuration is used to load the portal setting, which supplies the login page URL. The
 * same id is then used to load three base-category lists and one district list. Every lookup is
 * awaited in turn before the view model is assembled, and the method returns nothing to callers
 * except the rendered view.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using GALREVAN.BaseCategories.Models;
using GALREVAN.BaseCategory.Business;
using GALREVAN.BaseService.Entities;
using GALREVAN.Dictionary.Business.Province;
using GALREVAN.Dictionary.Entities;
using GALREVAN.Dictionary.Models;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Models;
using GALREVAN.Framework.MvcModules;
using GALREVAN.MvcModules.UserAuth.Models;
using GALREVAN.MvcModules.UserAuth.Models.UserAuthentication;
using GALREVAN.PortalMng.Business.Models;

namespace GALREVAN.MvcModules.UserAuth.Components;

public class CooperativeFormRegisterComponent : ViewComponent
{
    private readonly IPortalSettingService _portalSettingService;
    private readonly IConfiguration _configuration;
    private readonly IBaseCategoryService _baseCategoryService;
    private readonly IDistrictRepository _districtService;

    public CooperativeFormRegisterComponent(IConfiguration configuration,
       IBaseCategoryService baseCategoryService,
       IDistrictRepository districtService,
       IPortalSettingService portalSettingService
       )
    {
        _configuration = configuration;
        _baseCategoryService = baseCategoryService;
        _districtService = districtService;
        _portalSettingService = portalSettingService;
    }

    /// <summary>
    /// Guid.Parse throws if ApiSettings:ApplicationId is missing or not a GUID, so the component
    /// fails before any lookup runs. Each category query is sent with a new RequestUser that keeps
    /// its default values.
    /// </summary>
    public async Task<IViewComponentResult> InvokeAsync()
    {
        Guid appId = Guid.Parse(_configuration["ApiSettings:ApplicationId"]);
        var portalSetting = await _portalSettingService.GetPortalSetting(appId);
        // loginUrl ends up null when the setting is null or is not a WebPortalSetting, and it is
        // handed to the view unchanged.
        var webPortalSetting = portalSetting as WebPortalSetting;
        string loginUrl = webPortalSetting?.LoginPageUrl;
        
        var enterpriseTypeQueryModel = BuildBaseCategoryQueryModel("enterprise-type");
        var listEnterprise= await _baseCategoryService.GetAllAsync(appId, enterpriseTypeQueryModel.Type,
           enterpriseTypeQueryModel, new RequestUser());

        var categoryBusinessIndustryQueryModel = BuildBaseCategoryQueryModel("category-business-industry-type");
        var listCategoryBusinessIndustry= await _baseCategoryService.GetAllAsync(appId, categoryBusinessIndustryQueryModel.Type,
           categoryBusinessIndustryQueryModel, new RequestUser());

        var categoryActivityFieldQueryModel = BuildBaseCategoryQueryModel("category-activity-field");
        var listCategoryActivity= await _baseCategoryService.GetAllAsync(appId, categoryActivityFieldQueryModel.Type,
           categoryActivityFieldQueryModel, new RequestUser());

        // District entities are mapped to DistrictResponseModel, and only the mapped Content list
        // reaches the view.
        var districts = AutoMapperUtils.AutoMap<District, DistrictResponseModel>
            (await _districtService.GetAllAsync(BuildDistrictQueryModel()));

        // Only the Content of each result is passed on, together with a new empty
        // UserRequestModel.
        var viewModel = new CooperativeFormRegisterViewModel(listEnterprise.Content,
               listCategoryBusinessIndustry.Content,
               listCategoryActivity.Content,
               districts.Content,
               new UserRequestModel(),
               loginUrl);

        var viewMvc = "~/Views/PortalModules/UserRegister/CooperativeRegister.cshtml";

        return View(viewMvc, viewModel);
    }

    /// <summary>
    /// Requests one page of up to 10000 districts filtered by a fixed country code and province id,
    /// so any rows beyond that page are not loaded.
    /// </summary>
    private DistrictQueryModel BuildDistrictQueryModel()
    {
        return new DistrictQueryModel
        {
            Sort = "-createdOnDate",
            PageSize = 10000,
            CurrentPage = 1,
            CountryCode = "VN",
            ProvinceId = 60
        };
    }

    /// <summary>
    /// Parses the application id again on each call, so one render parses it four times. The
    /// category type is set on the query model and is also read back from it as the separate type
    /// argument.
    /// </summary>
    private BaseCategoryQueryModel BuildBaseCategoryQueryModel(string type)
    {
        var appId = Guid.Parse(_configuration["ApiSettings:ApplicationId"]);
        return new BaseCategoryQueryModel
        {
            Type = type,
            Sort = "-isActive",
            PageSize = 10000,
            CurrentPage = 1,
            ApplicationId = appId
        };
    }
}
