/*
 * Exposes DoAttribute records to the admin panel by passing the logger and IDoAttributeService to
 * ModuleApiControllerBase; all endpoints are inherited.
 */
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Bussiness
{
    public class DoAttributeApiController : ModuleApiControllerBase<DoAttribute>
    {
        private readonly IDoAttributeService _service;

        public DoAttributeApiController(ILogger<DoAttributeApiController> logger,
            IDoAttributeService service) : base(logger, service)
        {
            _service = service;
        }
    }
}
