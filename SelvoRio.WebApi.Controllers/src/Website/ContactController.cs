/*
 * Takes customer contact submissions from the website and hands them to the customer-contact
 * service to be inserted. The base type is bound to DoCustomerContact, and Send returns the
 * service's ResultModel unchanged, with no mapping step.
 */
using AutoMapper;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using DoContact = SelvoRio.EntityFramework.Models.DoContact;

namespace SelvoRio.WebApi.Controllers.Website
{
    public class ContactController : WebsiteApiControllerBase<DoCustomerContact>
    {
        private readonly IDoCustomerContactService _service;

        public ContactController(ILogger<ContactController> logger, IDoCustomerContactService service, IMapper mapper) : base(logger, service, mapper)
        {
            _service = service;
        }
        [HttpPost]
        public ResultModel Send(DoCustomerContact model)
        {
            // The bound model is inserted as received; the returned ResultModel, not an HTTP
            // status chosen here, tells the caller whether it worked.
            return _service.Insert(model);
        }
    }
}
