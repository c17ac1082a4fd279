// Stand-in for the maker's dictionary library (GALREVAN.Dictionary): districts come from the host's configuration.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using GALREVAN.Dictionary.Entities;
using GALREVAN.Dictionary.Models;
using GALREVAN.Framework.Models;

namespace GALREVAN.Dictionary.Entities
{
    public class District
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string CountryCode { get; set; }
        public int ProvinceId { get; set; }
    }
}

namespace GALREVAN.Dictionary.Models
{
    public class DistrictQueryModel
    {
        public string Sort { get; set; }
        public int PageSize { get; set; }
        public int CurrentPage { get; set; }
        public string CountryCode { get; set; }
        public int ProvinceId { get; set; }
    }

    public class DistrictResponseModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}

namespace GALREVAN.Dictionary.Business.Province
{
    public interface IDistrictRepository
    {
        Task<Pagination<District>> GetAllAsync(DistrictQueryModel query);
    }

    public class DistrictRepository(IConfiguration configuration) : IDistrictRepository
    {
        public Task<Pagination<District>> GetAllAsync(DistrictQueryModel query)
        {
            var districts = configuration.GetSection("Districts").Get<List<District>>() ?? [];
            var page = districts.Where(d => d.CountryCode == query.CountryCode && d.ProvinceId == query.ProvinceId)
                .Skip((query.CurrentPage - 1) * query.PageSize).Take(query.PageSize);
            return Task.FromResult(new Pagination<District> { Content = page.ToList() });
        }
    }
}
