// Stand-in for the maker's base category service (GALREVAN.BaseCategory): categories come from the host's configuration.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using GALREVAN.BaseCategories.Models;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Models;

namespace GALREVAN.BaseService.Entities
{
    public class Category
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
    }
}

namespace GALREVAN.BaseCategories.Models
{
    public class BaseCategoryQueryModel
    {
        public string Type { get; set; }
        public string Sort { get; set; }
        public int PageSize { get; set; }
        public int CurrentPage { get; set; }
        public Guid ApplicationId { get; set; }
    }
}

namespace GALREVAN.BaseCategory.Business
{
    public interface IBaseCategoryService
    {
        Task<Pagination<Category>> GetAllAsync(Guid appId, string type, BaseCategoryQueryModel query, RequestUser actor);
    }

    public class BaseCategoryService(IConfiguration configuration) : IBaseCategoryService
    {
        public Task<Pagination<Category>> GetAllAsync(Guid appId, string type, BaseCategoryQueryModel query, RequestUser actor)
        {
            var categories = configuration.GetSection("Categories").Get<List<Category>>() ?? [];
            var page = categories.Where(c => c.Type == type).Skip((query.CurrentPage - 1) * query.PageSize).Take(query.PageSize);
            return Task.FromResult(new Pagination<Category> { Content = page.ToList() });
        }
    }
}
