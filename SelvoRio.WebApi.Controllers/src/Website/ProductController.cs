/*
 * Website read endpoints for products: a filtered paged list, type and brand lists, one product by
 * id or slug, related products, and a batch by ids. Each result is fetched from the product or
 * enum service and converted through _commonMapper into Product or EnumValue view models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Models;
using SelvoRio.Common.ViewModels;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Website
{
    public class ProductController : WebsiteApiControllerBase<DoProduct>
    {
        private readonly IDoProductService _service;
        /// <summary>
        /// Used only to read the PRODUCT_TYPE and PRODUCT_BRAND enum lists.
        /// </summary>
        private readonly ICoreEnumService _enumService;
        public ProductController(ILogger<ProductController> logger, IDoProductService service, ICoreEnumService enumService, IMapper mapper) : base(logger, service, mapper)
        {
            _service = service;
            _enumService = enumService;
        }

        [HttpPost]
        public PagedList<Product> Filter(ProductFilter model)
        {
            return _commonMapper.MapToPagedListProducts(_service.Filter(model));
        }

        [HttpGet]
        public IList<EnumValue> Types()
        {
            return _commonMapper.MapToEnumValues(_enumService.GetEnumValuesByEnum("PRODUCT_TYPE"));
        }

        [HttpGet]
        public IList<EnumValue> Brands()
        {
            // Brands are kept as enum values under PRODUCT_BRAND, separate from the types.
            return _commonMapper.MapToEnumValues(_enumService.GetEnumValuesByEnum("PRODUCT_BRAND"));
        }
        [HttpGet]
        public Product GetById(Guid id)
        {
            return _commonMapper.MapToProduct(_service.GetById(id));
        }
        [HttpGet]
        public Product GetBySlug(string slug)
        {
            return _commonMapper.MapToProduct(_service.GetBySlug(slug));
        }

        [HttpGet]
        public IList<Product> GetRelatives(Guid id)
        {
            // Related products are looked up from the id of the product being viewed.
            return _commonMapper.MapToProducts(_service.GetRelatives(id));
        }
        [HttpPost]
        public IList<Product> GetByIds(IEnumerable<Guid> ids)
        {
            // The ids are turned into a list for the service as given, with nothing removed or
            // reordered.
            return _commonMapper.MapToProducts(_service.GetProductByIds(ids.ToList()));
        }
    }
}
