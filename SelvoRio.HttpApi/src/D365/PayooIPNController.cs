/*
 * Receives payment notifications from the Payoo gateway and records their outcome on sale orders.
 * The caller's remote IP must be listed under PaymentOnline:IPWhiteList. SecureHash must then
 * verify against the checksum key, the raw ResponseData and that same IP. Only then is
 * ResponseData parsed as JSON order information and passed to the sale order service. Every path
 * answers with an IPNResponseModel, and only a paid notification, PaymentStatus 1, answers with
 * success.
 */
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Contracts.Bussiness.Request;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models.PaymentModels;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace SelvoRio.HttpApi.D365
{
    [ApiController]
    [Route("payooipn")]
    public class PayooIPNController : ControllerBase
    {
        private readonly IDoSaleOrderService _doSaleOrderService;
        private readonly IHttpContextAccessor _accessor;
        private readonly IConfiguration _configuration;
        private readonly ILogger<PayooIPNController> _logger;
        public PayooIPNController(IDoSaleOrderService doSaleOrderService, IHttpContextAccessor accessor, IConfiguration configuration, ILogger<PayooIPNController> logger)
        {
            _doSaleOrderService = doSaleOrderService;
            _accessor = accessor;
            _configuration = configuration;
            _logger = logger;
        }

        [HttpPost]
        [Route("")]
        public async Task<IPNResponseModel> UpdatePaymentTransactionStatusAsync(IPNNotifyMessageRequestModel notifyPackage)
        {
            try
            {
                // The whole notification, SecureHash included, is logged before any check is made.
                _logger.LogInformation($"UpdatePaymentTransactionStatusAsync Request: {JsonSerializer.Serialize(notifyPackage)}");
                var configurationSection = _configuration.GetSection("PaymentOnline");
                var payooConfigSection = configurationSection.GetSection("Payoo");
                // Each child of IPWhiteList holds one address, compared by exact string equality
                // with the remote IP.
                var WhiteLists = configurationSection.GetSection("IPWhiteList").GetChildren().ToList();
                var checkSumKey = payooConfigSection["CheckSumKey"];
                var payooIPAddress = GetIPAddress();

                // Empty or unlisted addresses are refused with an empty message before any hashing
                // or parsing happens.
                if (string.IsNullOrEmpty(payooIPAddress) || !WhiteLists.Any(x => x.Value == payooIPAddress))
                {
                    return new IPNResponseModel(false, "");
                }

                // The text passed for verification is key, then ResponseData, then IP, joined in
                // that order. Changing the order or dropping the IP makes valid notifications
                // fail.
                if (XmlHelper.VerifyHashString(checkSumKey + notifyPackage.ResponseData + payooIPAddress, notifyPackage.SecureHash))
                {
                    var orderInformation = JsonSerializer.Deserialize<PayooOrderInformationModel>(notifyPackage.ResponseData);
                    // Status 1 is the paid case: the gateway token is stored and success is
                    // returned. A missing TransactionFee counts as 0.
                    if (orderInformation.PaymentStatus == (int)PaymentStatusEnum.Processing)
                    {
                        var request = new UpdatePaymentTransactionStatusRequest()
                        {
                            OrderNo = orderInformation.OrderNo,
                            PaymentFee = orderInformation.TransactionFee ?? 0,
                            Status = orderInformation.PaymentStatus,
                            Token = orderInformation.Token,
                            TotalAmount = orderInformation.OrderCash,
                            ResponseData = notifyPackage.ResponseData,
                        };
                        await _doSaleOrderService.UpdatePaymentTransactionStatus(request);
                        return new IPNResponseModel(true, "");
                    }
                    else
                    {
                        // Any other status still updates the order, with an empty token, but the
                        // gateway is then answered with false.
                        var request = new UpdatePaymentTransactionStatusRequest()
                        {
                            OrderNo = orderInformation.OrderNo,
                            PaymentFee = orderInformation.TransactionFee ?? 0,
                            Status = orderInformation.PaymentStatus,
                            Token = "",
                            TotalAmount = orderInformation.OrderCash,
                            ResponseData = notifyPackage.ResponseData,
                        };
                        await _doSaleOrderService.UpdatePaymentTransactionStatus(request);
                    }
                }
                // Reached both after a non-paid update and after a hash mismatch, so neither one
                // is reported as success.
                return new IPNResponseModel(false, "");
            }
            catch (System.Exception ex)
            {
                // Failures such as unparsable ResponseData are logged in full, and their message
                // is returned to the caller.
                _logger.LogError($"UpdatePaymentTransactionStatusAsync got error: {ex}");
                return new IPNResponseModel(false, ex.Message);
            }
        }

        private string GetIPAddress()
        {
            // Throws when RemoteIpAddress is null. The caller's catch turns that into a failure
            // response.
            return _accessor.HttpContext.Connection.RemoteIpAddress.ToString();
        }
    }
}
