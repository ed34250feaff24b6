/*
 * Lets the ERP system add, update or delete customers, each named by an integration key in the
 * route, under the D365Authen policy. Each action hands the work to the customer service and turns
 * its result into a D365Result: status 1 only when the service reports Succeeded, with the service
 * messages as the log. Exceptions never escape. They become status 0 with the exception message as
 * the only log entry.
 */
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.HttpApi.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace SelvoRio.HttpApi.D365
{
    [Authorize(Policy = "D365Authen")]
    [ApiController]
    [Route("api/customers")]
    public class CustomerController : ControllerBase
    {
        private readonly IDoCustomerService _customerService;
        public CustomerController(IDoCustomerService customerService)
        {
            _customerService = customerService;
        }

        [HttpPost]
        [Route("{integrationKey}")]
        public D365Result AddOrUpdate(string integrationKey, [FromBody] CustomerDto model)
        {
            try
            {
                ResultModel<DoCustomer> result = _customerService.AddOrUpdate(integrationKey, model);
                // A null Messages array becomes an empty log in the D365Result constructor.
                return new D365Result(result.Status == ResultStatus.Succeeded, result.Messages);
            }
            catch (Exception ex) 
            {
                return new D365Result(false, new string[] { ex.Message });
            }
        }

        [HttpDelete]
        [Route("{integrationKey}")]
        public D365Result Delete(string integrationKey)
        {
            try
            {
                ResultModel result = _customerService.DeleteByIntergrationKey(integrationKey);
                return new D365Result(result.Status == ResultStatus.Succeeded, result.Messages);
            }
            catch (Exception ex)
            {
                return new D365Result(false, new string[] { ex.Message });
            }
        }
    }
}
