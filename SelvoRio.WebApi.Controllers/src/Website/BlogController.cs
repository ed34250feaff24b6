/*
 * Serves public blog endpoints: three POST actions filter posts by a fixed category, and GET
 * actions fetch one post by id or by slug, or list its related posts. Each action calls the blog
 * service and then converts the entities through _commonMapper, which is inherited from the base
 * class. Clients therefore receive Blog or BlogSortInfo models rather than DoBlog entities.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Models;
using SelvoRio.Common.ViewModels;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using SelvoRio.WebApi.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Website
{
    public class BlogController : WebsiteApiControllerBase<DoBlog>
    {
        private readonly IDoBlogService _service;

        private readonly IDoBlogCategoryService _blogCategory;

        public BlogController(ILogger<BlogController> logger, IDoBlogService service,
            IDoBlogCategoryService blogCategory, IMapper mapper) : base(logger, service, mapper)
        {
            _service = service;
            _blogCategory = blogCategory;
        }
        [HttpPost]
        public PagedList<BlogSortInfo> News(BlogFilter model)
        {
            // Overwrites any TypeId the client sent, so this endpoint only ever filters news
            // posts; the model is changed before it reaches Filter.
            model.TypeId = DataConstants.BlogCategories.New;
            return _commonMapper.MapToPagedListBlogs(_service.Filter(model));
        }
        [HttpPost]
        public PagedList<BlogSortInfo> Sale(BlogFilter model)
        {
            model.TypeId = DataConstants.BlogCategories.Sale;
            return _commonMapper.MapToPagedListBlogs(_service.Filter(model));
        }

        [HttpPost]
        public HandBookDataVM HandBook(BlogFilter model)
        {
            // Follows the same fixed-category pattern as News and Sale, here pinned to handbook
            // posts.
            model.TypeId = DataConstants.BlogCategories.Handbook;
            var handBook= _commonMapper.MapToPagedListBlogs(_service.Filter(model));
            // SubTypeId is nullable; when the client sends none, GetValueOrDefault yields the
            // default Guid, so the response Id is never null.
            return new HandBookDataVM() { HandBook = handBook, Id=model.SubTypeId.GetValueOrDefault() };
        }


        [HttpGet]
        public Blog GetById(Guid id)
        {
            return _commonMapper.MapToBlog(_service.GetById(id));
        }

        [HttpGet]
        public IList<BlogSortInfo> GetRelatives(Guid id)
        {
            return _commonMapper.MapToBlogs(_service.GetRelatives(id));
        }

        [HttpGet]
        public Blog GetBySlug(string slug)
        {

            // Finds the post by its slug string instead of its Guid, and passes the service result
            // straight to the mapper.
            return _commonMapper.MapToBlog(_service.GetBySlug(slug));
        }
    }
}
