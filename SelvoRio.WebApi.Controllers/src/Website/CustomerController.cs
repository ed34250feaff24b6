/*
 * Website endpoints for customer accounts. Sign-in goes through ICustomerManager by email,
 * Facebook or Google, and a failure returns an empty JSON string rather than an error status.
 * Register and ForgotPassword first check the code that GetCaptchaImage put in the session; the
 * check removes that code, so each image allows one attempt. Patch, Update and GetById work only
 * on the signed-in customer's own id, checked with IsCurrentCustomer.
 */
using AutoMapper;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Authentication.Models;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using SelvoRio.Service.Bussiness.Interfaces;
using SelvoRio.Service.Systems.Interfaces;
using SelvoRio.WebApi.Controllers.Base;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Threading.Tasks;

namespace SelvoRio.WebApi.Controllers.Website
{
    public class CustomerController : WebsiteApiControllerBase<DoCustomer>
    {
        private readonly IDoCustomerService _service;
        private readonly ICustomerManager _customerManager;
        private readonly IMapper _mapper;
        public CustomerController(ILogger<CustomerController> logger, IDoCustomerService service, ICustomerManager customerManager, IMapper mapper) : base(logger, service, mapper)
        {
            _service = service;
            _customerManager = customerManager;
            _mapper = mapper;
        }

        [HttpPost]
        public async Task<IActionResult> Login([FromBody] SignInModel model)
        {
            // The login type is always set to email, whatever the client sent.
            model.LoginTypeCode = "EMAIL";
            var result = await _customerManager.SignIn(model);

            if (result != null)
            {
                _logger.LogInformation(model.Identifier + " logged in.");
            }
            else
            {
                _logger.LogInformation(model.Identifier + " Invalid login attempt.");
                // A failed login still answers 200 with an empty string body, so clients must
                // check the body, not the status.
                return new JsonResult("");
            }
            return new JsonResult(result);
        }
        [HttpPost]
        public async Task<IActionResult> LoginWithFacebook([FromBody] ExternalAuthViewModel model)
        {
            var result = await _customerManager.SignInWithFacebook(model);

            if (result == null)
            {
                return new JsonResult("");
            }

            return new JsonResult(result);
        }

        [HttpPost]
        public async Task<IActionResult> LoginWithGoogle([FromBody] ExternalAuthViewModel model)
        {
            var result = await _customerManager.SignInWithGoogle(model);

            if (result == null)
            {
                return new JsonResult("");
            }
            return new JsonResult(result);
        }

        [HttpPost]
        public ResultModel Register(DoCustomer entity)
        {

            // The session code is used up by this check even on a wrong entry, so the form needs a
            // fresh image before trying again.
            if (!CaptchaHelper.ValidateCaptchaCode(entity.CaptchaCode, HttpContext))
            {
                return new ResultModel()
                {
                    Status =Common.Enums.ResultStatus.Invalid,
                    Messages = new[] { "Captcha không đúng!" },
                };
            }
            return _service.Insert(entity);
        }

        [Authorize]
        [HttpPatch]
        public IActionResult Patch(Guid id, [FromBody] JsonPatchDocument<DoCustomer> patchDto)
        {
            // An empty id or a missing patch document returns 400 before the ownership check.
            if (id == Guid.Empty || patchDto == null)
            {
                return BadRequest();
            }
            if (!IsCurrentCustomer(id))
            {
                return Forbid();
            }

            var model = _service.GetById(id);

            // The loaded entity is copied through the DoCustomer self-map, and the copy goes to
            // the service with the patch document.
            var entityToPatch = _mapper.Map<DoCustomer>(model);

            _service.Patch(entityToPatch, patchDto);

            return NoContent();
        }

        [Authorize]
        [HttpPost]
        public ActionResult<ResultModel> Update(DoCustomer entity)
        {
            // Ownership is checked against the id inside the posted body.
            if (!IsCurrentCustomer(entity.Id))
            {
                return Forbid();
            }
            var model = _service.GetById(entity.Id);
            // The stored email replaces the posted one, so this endpoint cannot change a
            // customer's email.
            entity.Email = model.Email;
            return _service.Update(entity);
        }

        [Authorize]
        [HttpPost]
        public IActionResult ChangePassword(DoCustomer entity)
        {
            var model = _service.GetById(entity.Id);
            // The current password is checked against the stored hash. On a match, the new
            // password is hashed into the stored model and the whole model is saved; otherwise the
            // answer is 401.
            if (EncryptHelper.ValidateHash(entity.Password, model.Password))
            {
                model.Password = EncryptHelper.Hash(entity.NewPassword);
                return new JsonResult(_service.Update(model));
            }
            return Unauthorized();
        }

        [Authorize]
        [HttpGet]
        public ActionResult<DoCustomer> GetById(Guid id)
        {
            if (!IsCurrentCustomer(id))
            {
                return Forbid();
            }
            return _service.GetById(id);
        }

        [HttpGet]
        public IActionResult GetCaptchaImage()
        {
            // Example with the four-digit code: each digit gets a cell 142 / 4 = 35.5 px wide, the
            // digit is 17.75 px wide and 48 × 0.62 ≈ 29.8 px high, and the stroke is 3 px.
            var width = 142;
            var height = 48;
            var captchaCode = CaptchaHelper.GenerateCaptchaCode();
            var result = CaptchaHelper.GenerateCaptchaImage(width, height, captchaCode);

            // This is the code ValidateCaptchaCode compares against; a new image replaces any
            // earlier code in the session.
            HttpContext.Session.SetString(CaptchaHelper.SessionKey, result.CaptchaCode);

            var stream = new MemoryStream(result.CaptchaByteData);
            return new FileStreamResult(stream, "image/png");
        }

        [HttpPost]
        public ResultModel ForgotPassword(ForgotPasswordVm model)
        {
            if (!CaptchaHelper.ValidateCaptchaCode(model.CaptchaCode, HttpContext))
            {
                return new ResultModel()
                {
                    Status = Common.Enums.ResultStatus.Invalid,
                    Messages = new[] { "Captcha không đúng!" },
                };
            }
            return _service.ForgotPassword(model);
        }
    }
}
