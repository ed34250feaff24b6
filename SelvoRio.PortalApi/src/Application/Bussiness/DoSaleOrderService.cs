/*
 * Stores its injected collaborators for the instance's lifetime and keeps per-instance lists of
 * container type codes grouped by size prefix. The two list queries override the base versions and
 * never read from storage. Instead they wrap a new empty list with the base ReturnResultModel
 * helper.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Oracle.ManagedDataAccess.Client;
using QRCoder;
using SelvoRio.Application.Contracts.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Application.Base;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Constants;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Extentions;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.D365Client.Interfaces;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using SelvoRio.OracleDB;
using SelvoRio.PaymentOnlineClient.Interfaces;
using SelvoRio.SignalR.Hubs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SelvoRio.Application.Contracts.Systems;
using Microsoft.Extensions.Configuration;

namespace SelvoRio.Application.Bussiness
{
    public sealed partial class DoSaleOrderService : BaseApplicationService<DoSaleOrder>, IDoSaleOrderService
    {
        /// <summary>
        /// These fields are set once in the constructor and are readonly, so they cannot be
        /// replaced after construction.
        /// </summary>
        private readonly IHubContext<PaymentNotifyHub> _hubContext;
        private readonly IPaymentOnlineService _paymentOnlineService;
        private readonly IDoPaymentTransactionService _transactionService;
        private readonly ISaleOrderD365Service _saleOrderD365Service;
        private readonly IOracleDbContext _oracleDbContext;
        private readonly IMailService _mailservice;
        private readonly IConfiguration _configuration;
        private readonly ICoreConfigService _coreConfigService;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly ILogger<DoSaleOrderService> _logger;

        /// <summary>
        /// These lists are ordinary mutable instance fields, so each service instance gets its own
        /// copies, and a change made through one instance never reaches another. Codes are grouped
        /// by their two leading digits. Only the reefer group has a 45 list.
        /// </summary>
        private List<string> ListContainerOOG20 = new List<string>() { "20FR", "20HT", "20OH", "20OT", "20PF" };
        private List<string> ListContainerOOG40 = new List<string>() { "40FR", "40HT", "40FH", "40OH", "40OT", "40PF" };
        private List<string> ListContainerReefer20 = new List<string>() { "20RF", "20RH" };
        private List<string> ListContainerReefer40 = new List<string>() { "40RF", "40RH" };
        private List<string> ListContainerReefer45 = new List<string>() { "45RF", "45RH" };

        /// <summary>
        /// Only the unit of work and the user manager go to the base class. The other arguments are
        /// stored without null checks, so a missing dependency surfaces only when a member first
        /// uses it.
        /// </summary>
        public DoSaleOrderService(IUnitOfWork uow,
            IUserManager userManager,
            IHubContext<PaymentNotifyHub> hubContext,
            IPaymentOnlineService paymentOnlineService,
            IDoPaymentTransactionService transactionService,
            ISaleOrderD365Service saleOrderD365Service,
            IOracleDbContext oracleDbContext,
            IMailService mailservice,
            IConfiguration configuration,
            ICoreConfigService coreConfigService,
            IHttpContextAccessor httpContextAccessor,
            ILogger<DoSaleOrderService> logger) : base(uow, userManager)
        {
            _hubContext = hubContext;
            _paymentOnlineService = paymentOnlineService;
            _transactionService = transactionService;
            _saleOrderD365Service = saleOrderD365Service;
            _oracleDbContext = oracleDbContext;
            _mailservice = mailservice;
            _configuration = configuration;
            _coreConfigService = coreConfigService;
            _httpContextAccessor = httpContextAccessor;
            _logger = logger;
        }
        /// <summary>
        /// A new list is built on every call, so a caller that adds to the returned list cannot
        /// affect later results.
        /// </summary>
        public override ResultModel<IList<DoSaleOrder>> GetAll()
        {
            return ReturnResultModel<IList<DoSaleOrder>>(new List<DoSaleOrder>());
        }

        /// <summary>
        /// Nothing asynchronous runs here, because Task.FromResult returns an already completed
        /// task. Awaiting it just unwraps the same empty result that GetAll builds.
        /// </summary>
        public override async Task<ResultModel<IList<DoSaleOrder>>> GetAllAsync()
        {
            return await Task.FromResult(ReturnResultModel<IList<DoSaleOrder>>(new List<DoSaleOrder>()));
        }
    }
}
