/*
 * Staff endpoints for technical-service sign-ups. Besides the base operations, one action marks a
 * sign-up as finished by the current user and one exports the sign-ups that match a filter to a
 * file.
 */
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace SelvoRio.WebApi.Controllers.Bussiness
{
    public class DoTechServiceRegisterApiController : ModuleApiControllerBase<DoTechServiceRegister>
    {
        private readonly IDoTechServiceRegisterService _service;
        /// <summary>
        /// Supplies the caller's id, which is stamped on a sign-up when it is finished.
        /// </summary>
        private readonly IUserManager _userManager;

        public DoTechServiceRegisterApiController(ILogger<DoTechServiceRegisterApiController> logger, 
            IDoTechServiceRegisterService service, 
            IUserManager userManager) : base(logger, service)
        {
            _service = service;
            _userManager = userManager;
        }

        [HttpPost]
        public virtual ResultModel Finish(DoTechServiceRegister entity)
        {
            // Both fields are set after binding, so any IsFinish or FinishBy values the client
            // posted are overwritten. The whole entity is then saved with Update, and its
            // ResultModel is returned.
            entity.IsFinish = true;          
            entity.FinishBy = _userManager.GetCurrentUserId();
            return _service.Update(entity);
        }

        /// <summary>
        /// The filter arrives in the POST body; the service builds the export and returns its
        /// FileUploadResultInfo.
        /// </summary>
        [HttpPost]
        public FileUploadResultInfo Export(TechServiceRegisterFilter filter)
        {
            return _service.Export(filter);
        }

    }
}
