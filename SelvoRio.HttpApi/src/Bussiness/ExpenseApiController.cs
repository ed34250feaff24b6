/*
 * Publishes refund request expense records through the generic module controller's inherited
 * actions and adds no endpoints of its own.
 */
using SelvoRio.Application.Contracts.Bussiness;
using Microsoft.Extensions.Logging;
using SelvoRio.HttpApi.Base;
using SelvoRio.EntityFramework.Models;
using SelvoRio.Authentication;
using SelvoRio.Common.Models;
using SelvoRio.Application.Contracts.Bussiness.Dtos;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;

namespace SelvoRio.HttpApi.Bussiness
{
    /// <summary>
    /// Because it is set on the class, this policy covers every action the controller inherits from
    /// the base, as well as any declared here.
    /// </summary>
    [Authorize(Policy = "InternalUserAuthen")]
    public class ExpenseApiController : ModuleApiControllerBase<DoRefundRequestExpense>
    {
        private readonly IDoRefundRequestExpenseService _service;
        public ExpenseApiController(ILogger<ModuleApiControllerBase<DoRefundRequestExpense>> logger,IDoRefundRequestExpenseService service) : base(logger, service)
        {
            _service = service;
        }
    }
}
