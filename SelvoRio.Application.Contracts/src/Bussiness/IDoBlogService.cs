/*
 * Blog contract that adds a filter to the shared operations; it returns a page of blogs directly
 * rather than inside a ResultModel.
 */
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Application.Contracts.Bussiness.Request;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Application.Contracts.Bussiness;

public interface IDoBlogService : IBaseApplicationService<DoBlog>
{
    PagedList<DoBlog> Filter(BlogFilter model);
}
