/*
 * Holds the cooperative registration form's data: three category lists, the districts, a user
 * request and a login URL, all fixed by the primary constructor. The page test expects each
 * category list to fill its own select.
 */
using System.Collections.Generic;
using GALREVAN.BaseService.Entities;
using GALREVAN.Dictionary.Models;

namespace GALREVAN.MvcModules.UserAuth.Models.UserAuthentication;

public class CooperativeFormRegisterViewModel(List<Category> enterpriseTypes, List<Category> businessIndustries,
    List<Category> activityFields, List<DistrictResponseModel> districts, UserRequestModel userRequest, string loginUrl)
{
    public List<Category> EnterpriseTypes { get; } = enterpriseTypes;
    public List<Category> BusinessIndustries { get; } = businessIndustries;
    public List<Category> ActivityFields { get; } = activityFields;
    public List<DistrictResponseModel> Districts { get; } = districts;
    public UserRequestModel UserRequest { get; } = userRequest;
    public string LoginUrl { get; } = loginUrl;
}
