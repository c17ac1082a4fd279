// Stand-in for the maker's framework library (GALREVAN.Framework), which cannot be had here; mapping hands on to Mapster.
using System;
using System.Collections.Generic;
using Mapster;
using Microsoft.AspNetCore.Http;
using GALREVAN.Framework.Models;

namespace GALREVAN.Framework.Common
{
    public static class AutoMapperUtils
    {
        public static TDest AutoMap<TSource, TDest>(TSource source) => source.Adapt<TDest>();

        public static Pagination<TDest> AutoMap<TSource, TDest>(Pagination<TSource> source) =>
            source.Adapt<Pagination<TDest>>();
    }

    public interface ICookieHelper
    {
        void SetCookie(string value, string key, bool httpOnly);
    }

    public class CookieHelper(IHttpContextAccessor httpContextAccessor) : ICookieHelper
    {
        public void SetCookie(string value, string key, bool httpOnly) =>
            httpContextAccessor.HttpContext.Response.Cookies.Append(key, value, new CookieOptions { HttpOnly = httpOnly });
    }
}

namespace GALREVAN.Framework.Business
{
    public class RequestUser
    {
        public Guid ApplicationId { get; set; }
        public Guid UserId { get; set; }
        public string UserName { get; set; }
        public string FullName { get; set; }
        public bool IsSuperUser { get; set; }
    }
}

namespace GALREVAN.Framework.Models
{
    public class Pagination<T>
    {
        public List<T> Content { get; set; } = [];
    }
}
