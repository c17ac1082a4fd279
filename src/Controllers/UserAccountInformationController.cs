/*
 * Handles the posted account-profile form. It resolves the portal setting for the configured
 * application and builds an actor from the signed-in user's NameIdentifier claim. It then
 * optionally validates and uploads an avatar image and updates the user record. On success it
 * re-signs the user in with the current claims and sets an application-id cookie. Every exception
 * inside the try block is logged and turned into a local redirect that carries the exception
 * message in an error query parameter.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Common;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.MvcModules;
using GALREVAN.Framework.MvcModules.Controllers;
using GALREVAN.Identity.Authentication;
using GALREVAN.Identity.Business;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.Identity.Models.UserModels;
using GALREVAN.MvcModules.UserAuth.Models;

using GALREVAN.PortalMng.Business.Models;
using GALREVAN.Framework.Common;
using System.Security.Claims;
using Microsoft.AspNetCore.Authentication;

namespace GALREVAN.MvcModules.UserAuth.Controllers;

public class UserAccountInformationController : BaseMvcController
{
    private readonly IPortalSettingService _portalSettingService;
    private readonly IUserService _userService;
    private readonly IFileService _fileService;
    private readonly IFileValidator _fileValidator;

    private readonly ILogger<UserAccountInformationController> _logger;
    private readonly ISignInManager _signInManager;
    private readonly ICookieHelper _cookieHelper;
    private readonly IConfiguration _configuration;

    public UserAccountInformationController(TenantSettings tenantSetting,
        IPortalSettingService portalSettingService, IUserService userService,
        IFileService fileService, IFileValidator fileValidator,
        ILogger<UserAccountInformationController> logger, ISignInManager signInManager,
        ICookieHelper cookieHelper, IConfiguration configuration) : base(tenantSetting)
    {
        _portalSettingService = portalSettingService;
        _userService = userService;
        _fileService = fileService;
        _fileValidator = fileValidator;

        _logger = logger;
        _signInManager = signInManager;
        _cookieHelper = cookieHelper;
        _configuration = configuration;
    }

    /// <summary>
    /// returnUrl defaults to the portal's AccountProfileEditUrl resolved through Url.Content. The
    /// portal-setting lookup runs before the try block, so errors there are not turned into an
    /// error redirect.
    /// </summary>
    [Route("account-information")]
    [HttpPost]
    public async Task<IActionResult> PostAccountInfo(
            UserAccountInformationViewModel userAccountInformationViewModel, string returnUrl)
    {
        Guid appId = Guid.Parse(_configuration["ApiSettings:ApplicationId"]);
        var portalSetting = await _portalSettingService.GetPortalSetting(appId);

        var accountInfoUrl = portalSetting.AccountProfileEditUrl;
        try
        {
            if (string.IsNullOrEmpty(returnUrl))
            {
                returnUrl = Url.Content(accountInfoUrl);
            }

            // UserId comes from the claim, and Guid.Parse throws if that claim is missing, which
            // leads to the error redirect. UserName and FullName are taken from the posted form,
            // not from claims.
            var actor = new RequestUser
            {
                ApplicationId = appId,
                UserId = Guid.Parse(HttpContext.User.FindFirstValue(ClaimTypes.NameIdentifier)),
                UserName = userAccountInformationViewModel.UserName,
                FullName = userAccountInformationViewModel.Name,
                IsSuperUser = false
            };

            // The validator runs first, then the type is judged from the file name. A non-image
            // throws, and its message UploadFileMustBeImage ends up in the error query. If the
            // upload returns null, AvatarUrl keeps whatever value was posted.
            if (userAccountInformationViewModel.AvatarFile != null)
            {
                await _fileValidator.ValidFile(userAccountInformationViewModel.AvatarFile);

                var fileType = FileUtils.GetFileType(userAccountInformationViewModel.AvatarFile.FileName);
                if (fileType != FileTypeEnum.Image)
                {
                    throw new ArgumentException("UploadFileMustBeImage");
                }

                var fileModel = userAccountInformationViewModel.AvatarFile.ConvertIFormFileToFileEntity(appId, actor);
                var resultFile =
                    await _fileService.UploadAsync(appId, fileModel, userAccountInformationViewModel.AvatarFile, actor);

                if (resultFile is not null)
                {
                    userAccountInformationViewModel.AvatarUrl = resultFile.FileMetadataObject?.AbsoluteUri;
                }
            }

            // The birthdate must match dd/MM/yyyy exactly: "05/03/1990" parses to 5 March 1990,
            // while "5/3/1990" fails. On failure the stored birthdate is reloaded and kept, or
            // becomes null if the user or its detail is absent.
            var isBirthdateValid = DateTime.TryParseExact(userAccountInformationViewModel.Birthdate, "dd/MM/yyyy",
            CultureInfo.InvariantCulture,
            DateTimeStyles.None,
            out var dateBirthDate);

            // IsActive is always sent as true, whatever the form contains.
            var user = await _userService.UpdateAsync(
                appId,
                actor.UserId,
                new UserUpdateRequestModel
                {
                    Id = actor.UserId,
                    AvatarUrl = userAccountInformationViewModel.AvatarUrl,
                    Name = userAccountInformationViewModel.Name,
                    Email = userAccountInformationViewModel.Email,
                    PhoneNumber = userAccountInformationViewModel.PhoneNumber,
                    UserDetail = new UserDetail
                    {
                        Address = userAccountInformationViewModel.Address,
                        Gender = userAccountInformationViewModel.Gender,
                        Birthdate = isBirthdateValid ? dateBirthDate : (await _userService.FindAsync(appId, actor.UserId))?.UserDetail?.Birthdate
                    },
                    IsActive = true
                }, actor);

            if (user is not null)
            {
                // Claims are refreshed before the redirect so the session reflects the updated
                // user.
                await RefreshClaims(user);

                if (string.IsNullOrEmpty(returnUrl))
                {
                    returnUrl = "/";
                }
                TempData["statusUpdateAccount"] = "success";
                // Leading slashes are trimmed and one is added back, so "//x/y" becomes "/x/y".
                return LocalRedirect("/" + returnUrl.TrimStart('/'));
            }

            // A null update result redirects without the success flag.
            var url = "/" + returnUrl?.TrimStart('/');
            return LocalRedirect(url);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "");

            // For example, returnUrl "/profile" with message UploadFileMustBeImage gives
            // "/profile?error=UploadFileMustBeImage".
            var url = "/" + returnUrl?.TrimStart('/') + "?error=" + Uri.EscapeDataString(ex.Message);
            return LocalRedirect(url);
        }
    }

    /// <summary>
    /// Signs the user out and signs them in again persistently as the updated user, passing the
    /// current request's claims along, then writes the application id into the X-ApplicationId
    /// cookie.
    /// </summary>
    private async Task RefreshClaims(IdmUser user)
    {
        Guid appId = Guid.Parse(_configuration["ApiSettings:ApplicationId"]);
        await _signInManager.SignOutAsync();

        var claims = HttpContext.User.Claims;

        var authenticationProperties = new AuthenticationProperties
        {
            IsPersistent = true
        };

        await _signInManager.SignInWithClaimsAsync(user, authenticationProperties, claims);
        _cookieHelper.SetCookie(appId.ToString(), "X-ApplicationId", false);
    }
}
