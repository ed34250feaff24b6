/*
 * Lets the ERP system push product item changes keyed by an integration key in the route: POST
 * adds or updates and DELETE removes. Both require the D365Authen policy and delegate to the
 * product item service. The service status maps to 1 only for Succeeded and to 0 otherwise, with
 * its messages copied into the log. Any thrown exception is caught and reported as status 0
 * carrying just that exception's message.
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
    [Route("api/productitems")]
    public class ProductItemController : ControllerBase
    {
        private readonly IDoProductItemService _productItemService;
        public ProductItemController(IDoProductItemService productItemService)
        {
            _productItemService = productItemService;
        }

        [HttpPost]
        [Route("{integrationKey}")]
        public D365Result AddOrUpdate(string integrationKey, [FromBody] ProductItemDto model)
        {
            try
            {
                ResultModel<DoProductItem> result = _productItemService.AddOrUpdate(integrationKey, model);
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
                // Delete gets an untyped ResultModel, so only its status and messages are carried
                // back.
                ResultModel result = _productItemService.DeleteByIntergrationKey(integrationKey);
                return new D365Result(result.Status == ResultStatus.Succeeded, result.Messages);
            }
            catch (Exception ex)
            {
                return new D365Result(false, new string[] { ex.Message });
            }
        }
    }
}
