/*
 * Renders the signed-in user's account page. It takes the current user id, loads that user from
 * the identity service under the application id read from configuration, and copies the user and
 * detail fields into a view model together with any "error" query string value. Without a usable
 * user id, the view gets the incoming module model instead.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System;
using System.Threading.Tasks;
using GALREVAN.Framework.MvcModules;
using GALREVAN.MvcModules.UserAuth.Models;
using GALREVAN.Identity.Business;

namespace GALREVAN.MvcModules.UserAuth.Components
{
    public class UserAccountInformationViewComponent : BaseMvcComponent
    {
        private readonly IConfiguration _configuration;
        private readonly IUserService _userService;
        public UserAccountInformationViewComponent(TenantSettings tenantSetting,
            IUserService userService,IConfiguration configuration)
            : base(tenantSetting)
        {
            _userService = userService;
            _configuration = configuration;
        }

        public async Task<IViewComponentResult> InvokeAsync(ModuleViewModel moduleViewModel)
        {
            var errorMessage = HttpContext.Request.Query["error"];
            var viewPath = GetViewPath(moduleViewModel, "UserAccountInformation", "UserAccountInformation.cshtml");
            var userId = GetUserId();
            // This is parsed before the user check, so a missing or malformed
            // ApiSettings:ApplicationId makes Guid.Parse throw even for anonymous requests.
            var appId = Guid.Parse(_configuration["ApiSettings:ApplicationId"]);
            if (!userId.HasValue || userId == Guid.Empty)
            {
                // This falls back to the module's own model, so the view must cope with getting it
                // instead of a UserAccountInformationViewModel.
                return View(viewPath, moduleViewModel);
            }
            
            var idmUser = await _userService.FindAsync(appId, userId.Value);
            
            // Birthdate becomes day/month/year text, e.g. 5 March 1990 gives "05/03/1990", and an
            // empty string when it is unset.
            var model = new UserAccountInformationViewModel()
            {
                UserId = idmUser.Id,
                UserName = idmUser.UserName,
                Name = idmUser.Name,
                Email = idmUser.Email,
                PhoneNumber = idmUser.PhoneNumber,
                Birthdate = idmUser.UserDetail.Birthdate.HasValue ? idmUser.UserDetail.Birthdate.Value.ToString("dd/MM/yyyy") : string.Empty,
                Gender = idmUser.UserDetail.Gender,
                GroupId = idmUser.GroupId,
                GroupName = idmUser.GroupName,
                GroupType = idmUser.GroupType,
                Address = idmUser.UserDetail.Address,
                AvatarUrl = idmUser.AvatarUrl,
                ErrorMessage = errorMessage
            };
            return View(viewPath, model);
        }
    }
}
