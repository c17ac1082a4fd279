// Stand-in for the maker's identity libraries (GALREVAN.Identity): an in-memory user store seeded from the host's
// configuration, and a sign-in over ASP.NET Core's cookie authentication.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using GALREVAN.Framework.Business;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.Identity.Models.UserModels;

namespace GALREVAN.Identity.DB.Entities
{
    public class IdmUser
    {
        public Guid Id { get; set; }
        public string UserName { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string AvatarUrl { get; set; }
        public Guid? GroupId { get; set; }
        public string GroupName { get; set; }
        public string GroupType { get; set; }
        public UserDetail UserDetail { get; set; }
    }

    public class UserDetail
    {
        public DateTime? Birthdate { get; set; }
        public int? Gender { get; set; }
        public string Address { get; set; }
    }
}

namespace GALREVAN.Identity.Models.UserModels
{
    public class UserUpdateRequestModel
    {
        public Guid Id { get; set; }
        public string AvatarUrl { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public UserDetail UserDetail { get; set; }
        public bool IsActive { get; set; }
    }
}

namespace GALREVAN.Identity.Models.UserModels.UserInfo
{
    public class UserProfile;

    public class UserProfile2;
}

namespace GALREVAN.Identity.Entities.Enums
{
    public enum UserTypeEnum
    {
        Staff
    }
}

namespace GALREVAN.Identity.Business
{
    public interface IUserService
    {
        Task<IdmUser> FindAsync(Guid appId, Guid userId);

        Task<IdmUser> UpdateAsync(Guid appId, Guid userId, UserUpdateRequestModel model, RequestUser actor);
    }

    public class UserService(IConfiguration configuration) : IUserService
    {
        private readonly List<IdmUser> _users = configuration.GetSection("Users").Get<List<IdmUser>>() ?? [];

        public Task<IdmUser> FindAsync(Guid appId, Guid userId) => Task.FromResult(_users.Find(u => u.Id == userId));

        public async Task<IdmUser> UpdateAsync(Guid appId, Guid userId, UserUpdateRequestModel model, RequestUser actor)
        {
            var others = _users.Where(u => u.Id != userId).ToList();
            if (others.Exists(u => string.Equals(u.Email, model.Email, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ArgumentException("EmailUsed");
            }
            if (others.Exists(u => u.PhoneNumber == model.PhoneNumber))
            {
                throw new ArgumentException("PhoneNumberUsed");
            }

            var user = await FindAsync(appId, userId);
            if (user is not null)
            {
                user.Name = model.Name;
                user.Email = model.Email;
                user.PhoneNumber = model.PhoneNumber;
                user.AvatarUrl = model.AvatarUrl ?? user.AvatarUrl;
                user.UserDetail = model.UserDetail;
            }
            return user;
        }
    }
}

namespace GALREVAN.Identity.Authentication
{
    public interface ISignInManager
    {
        Task SignOutAsync();

        Task SignInWithClaimsAsync(IdmUser user, AuthenticationProperties properties, IEnumerable<Claim> claims);
    }

    public class SignInManager(IHttpContextAccessor httpContextAccessor) : ISignInManager
    {
        private const string Scheme = CookieAuthenticationDefaults.AuthenticationScheme;

        public Task SignOutAsync() => httpContextAccessor.HttpContext.SignOutAsync(Scheme);

        public Task SignInWithClaimsAsync(IdmUser user, AuthenticationProperties properties, IEnumerable<Claim> claims)
        {
            var identity = new ClaimsIdentity(
                [new Claim(ClaimTypes.NameIdentifier, user.Id.ToString()), new Claim(ClaimTypes.Name, user.UserName)], Scheme);
            identity.AddClaims(claims.Where(c => c.Type != ClaimTypes.NameIdentifier && c.Type != ClaimTypes.Name));
            return httpContextAccessor.HttpContext.SignInAsync(Scheme, new ClaimsPrincipal(identity), properties);
        }
    }
}
