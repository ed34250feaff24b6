/*
 * Registers AutoMapper maps from the Do-prefixed entities to the website view models. It also adds
 * an open generic map that turns a PagedList of one element type into a PagedList of another, and
 * a self-map that copies a DoCustomer.
 */
using AutoMapper;
using SelvoRio.Common.Models;
using SelvoRio.Common.ViewModels;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.WebApi.Mapper
{
    /// <summary>The entity to view model maps of CommonMapper and the page header and footer.</summary>
    public class WebsiteMappingProfile : Profile
    {
        public WebsiteMappingProfile()
        {
            // The open generic map lets a paged entity list become a paged view model list, with
            // each element going through the element maps below.
            CreateMap(typeof(PagedList<>), typeof(PagedList<>));

            CreateMap<DoBanner, Banner>();
            CreateMap<DoBannerDetail, BannerDetail>();
            CreateMap<DoWebsiteMenu, WebsiteMenu>();
            CreateMap<DoWebsiteLink, WebsiteLink>();
            CreateMap<DoContact, Contact>();
            CreateMap<DoProvince, Province>();
            CreateMap<DoDistrict, District>();
            CreateMap<CoreEnumValue, EnumValue>();

            CreateMap<DoBlogCategory, BlogCategory>();
            // Some entities map to both a short info model and a full model; the destination type
            // the caller asks for decides which map runs.
            CreateMap<DoBlog, BlogSortInfo>();
            CreateMap<DoBlog, Blog>();
            CreateMap<DoDataServiceDetail, DataServiceDetail>();
            CreateMap<DoDataService, DataServiceSortInfo>();
            CreateMap<DoDataService, DataService>();
            CreateMap<DoTechServiceImage, TechServiceImage>();
            CreateMap<DoTechService, TechServiceSortInfo>();
            CreateMap<DoTechService, TechService>();
            CreateMap<DoProductImage, ProductImage>();
            CreateMap<DoProductAttribute, ProductAttribute>();
            CreateMap<DoProductDescription, ProductDescription>();
            CreateMap<DoProduct, Product>();
            CreateMap<DoRecruitment, RecruitmentSortInfo>();
            CreateMap<DoRecruitment, Recruitment>();
            CreateMap<DoSinglePage, SinglePage>();
            // HotlineVM is the one destination here whose name ends in VM.
            CreateMap<DoHotline, HotlineVM>();
            CreateMap<DoOrderDetail, OrderDetail>();
            CreateMap<DoOrder, Order>();
            // A copy of the customer for the website's JSON Patch.
            CreateMap<DoCustomer, DoCustomer>();
        }
    }
}
