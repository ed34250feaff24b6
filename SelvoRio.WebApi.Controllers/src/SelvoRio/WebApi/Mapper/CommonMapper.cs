/*
 * Converts persistence entities (the Do-prefixed types) into the models and view models the API
 * returns, with each method a one-line pass-through to an injected AutoMapper IMapper. Single
 * objects, IList collections and PagedList pages each get their own method, so the mapping
 * configuration resolves both the element type and the container. The class keeps no state beyond
 * the mapper, so results depend entirely on which type maps that configuration registers. A source
 * and destination pair with no registered map makes Map throw when it runs, not when it compiles.
 */
using AutoMapper;
using SelvoRio.Common.Models;
using SelvoRio.Common.ViewModels;
using SelvoRio.EntityFramework.Models;
using System.Collections.Generic;

namespace SelvoRio.WebApi.Mapper
{
    public class CommonMapper
    {
        /// <summary>
        /// Set once through the constructor and shared by every method; all conversion rules live
        /// in its configuration, not in this class.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// Nothing here checks the mapper for null, so a null mapper only fails on the first Map
        /// call.
        /// </summary>
        public CommonMapper(IMapper mapper)
        {
            _mapper = mapper;
        }

        public Banner MapToBanner(DoBanner source)
        {
            return _mapper.Map<Banner>(source);
        }

        public IList<EnumValue> MapToEnumValues(IList<CoreEnumValue> source)
        {
            return _mapper.Map<IList<EnumValue>>(source);
        }

        /// <summary>
        /// Maps to the lighter SortInfo shape used for lists, while MapToDataService produces the
        /// full DataService for a single item.
        /// </summary>
        public IList<DataServiceSortInfo> MapToDataServices(IList<DoDataService> source)
        {
            return _mapper.Map<IList<DataServiceSortInfo>>(source);
        }

        public IList<Product> MapToProducts(IList<DoProduct> source)
        {
            return _mapper.Map<IList<Product>>(source);
        }

        public Product MapToProduct(DoProduct source)
        {
            return _mapper.Map<Product>(source);
        }

        public IList<BlogSortInfo> MapToBlogs(IList<DoBlog> source)
        {
            return _mapper.Map<IList<BlogSortInfo>>(source);
        }

        /// <summary>
        /// The whole PagedList is the destination type, so the page wrapper and its items are
        /// converted in one Map call; this works only if the configuration knows how to map a
        /// PagedList of the entity to a PagedList of the target.
        /// </summary>
        public PagedList<BlogSortInfo> MapToPagedListBlogs(PagedList<DoBlog> source)
        {
            return _mapper.Map<PagedList<BlogSortInfo>>(source);
        }

        public PagedList<HotlineVM> MapToPagedListHotlines(PagedList<DoHotline> source)
        {
            return _mapper.Map<PagedList<HotlineVM>>(source);
        }

        public PagedList<Product> MapToPagedListProducts(PagedList<DoProduct> source)
        {
            return _mapper.Map<PagedList<Product>>(source);
        }

        public BlogCategory MapToBlogCategory(DoBlogCategory source)
        {
            return _mapper.Map<BlogCategory>(source);
        }

        public PagedList<DataServiceSortInfo> MapToPagedListDataServices(PagedList<DoDataService> source)
        {
            return _mapper.Map<PagedList<DataServiceSortInfo>>(source);
        }

        public DataService MapToDataService(DoDataService source)
        {
            return _mapper.Map<DataService>(source);
        }

        public Blog MapToBlog(DoBlog source)
        {
            return _mapper.Map<Blog>(source);
        }

        public Order MapToOrder(DoOrder source)
        {
            return _mapper.Map<Order>(source);
        }

        public IList<RecruitmentSortInfo> MapToRecruitments(IList<DoRecruitment> source)
        {
            return _mapper.Map<IList<RecruitmentSortInfo>>(source);
        }
        public Recruitment MapToRecruitment(DoRecruitment source)
        {
            return _mapper.Map<Recruitment>(source);
        }

        public SinglePage MapToSinglePage(DoSinglePage source)
        {
            return _mapper.Map<SinglePage>(source);
        }

        public TechService MapToTechService(DoTechService source)
        {
            return _mapper.Map<TechService>(source);
        }

        public IList<TechServiceSortInfo> MapToTechServices(IList<DoTechService> source)
        {
            return _mapper.Map<IList<TechServiceSortInfo>>(source);
        }

        public IList<Province> MapToProvinces(IList<DoProvince> source)
        {
            return _mapper.Map<IList<Province>>(source);
        }

        public IList<District> MapToDistricts(IList<DoDistrict> source)
        {
            return _mapper.Map<IList<District>>(source);
        }

        public PagedList<Contact> MapToPagedListContacts(PagedList<DoContact> source)
        {
            return _mapper.Map<PagedList<Contact>>(source);
        }

        public PagedList<TechServiceSortInfo> MapToPagedListTechServices(PagedList<DoTechService> source)
        {
            return _mapper.Map<PagedList<TechServiceSortInfo>>(source);
        }
    }
}
