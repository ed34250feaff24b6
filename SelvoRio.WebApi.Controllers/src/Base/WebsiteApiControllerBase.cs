/*
 * Base for the public website controllers. It uses the same route template as the authenticated
 * base but has no [Authorize], and it wraps the injected IMapper in a CommonMapper that subclasses
 * use to shape responses.
 */
using AutoMapper;
using SelvoRio.Common.ViewModels;
using SelvoRio.Service.Base;
using SelvoRio.WebApi.Mapper;
using System.Security.Claims;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Base
{
    [ApiController]
    [Route("api/[controller]/[action]/{id?}")]
    public class WebsiteApiControllerBase<T> : ControllerBase where T : class
    {
        protected readonly ILogger<WebsiteApiControllerBase<T>> _logger;
        private readonly IBaseService<T> _service;
        protected readonly CommonMapper _commonMapper;

        public WebsiteApiControllerBase(ILogger<WebsiteApiControllerBase<T>> logger,
            IBaseService<T> service,
            IMapper mapper)
        {
            _logger = logger;
            _service = service;
            // A new CommonMapper is built for each controller instance, and ASP.NET Core creates a
            // controller instance per request.
            _commonMapper = new CommonMapper(mapper);
        }

        // Whether the id is the signed-in customer's own (the nameidentifier claim of the token).
        protected bool IsCurrentCustomer(Guid id) => User.FindFirstValue(ClaimTypes.NameIdentifier) == id.ToString();

    }
}
