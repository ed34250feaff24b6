/*
 * Serves the public blog listing: Filter builds one query over visible posts, narrows it by
 * keyword words and by category, sorts it newest first and hands it to PagedList for paging.
 */
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Contracts.Bussiness.Request;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Extentions;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using System;
using System.Linq;

namespace SelvoRio.Application.Bussiness;

public sealed class DoBlogService : BaseApplicationService<DoBlog>, IDoBlogService
{
    public DoBlogService(IUnitOfWork uow, IUserManager userManager) : base(uow, userManager)
    {
    }

    public PagedList<DoBlog> Filter(BlogFilter model)
    {

        var query = _uow.Repository<DoBlog>().Include(i => i.BlogCategory)
            .Where(p=>p.IsVisible);

        if (!string.IsNullOrEmpty(model.Keyword))
        {
            // Splitting on spaces drops empty entries, so "red  car" gives [red, car]; a title
            // containing either word passes, not only titles containing both.
            string[] keywordArr = model.Keyword.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToArray();
            query = query.Where(x =>  keywordArr.Any(a=>x.Title.Contains(a)));
        }

        if (model.BlogCategoryId.HasValue)
        {
            query = query.Where(p => p.BlogCategoryId == model.BlogCategoryId);
        }

        // Sorting happens before PagedList, so each page is a slice of the newest-first order.
        query = query.OrderByDescending(o => o.CreatedDate);




        return new PagedList<DoBlog>(query, model.PageIndex, model.PageSize);
    }

}
