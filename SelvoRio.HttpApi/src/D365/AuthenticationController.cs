/*
 * Exchanges an identifier and secret for an access token by signing in through the user manager
 * with a persistent session. Anyone may call it without authentication. The outcome is logged, and
 * the token is then returned as the body of a 200 response, or a bare 400 when no token came back.
 */
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Models;
using SelvoRio.HttpApi.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace SelvoRio.HttpApi.D365
{
    [ApiController]
    [Route("api/authentication")]
    public class AuthenticationController : ControllerBase
    {
        protected readonly ILogger<AuthenticationController> _logger;
        private readonly IUserManager _userManager;
        public AuthenticationController(ILogger<AuthenticationController> logger, IUserManager userManager)
        {
            _logger = logger;
            _userManager = userManager;
        }

        [AllowAnonymous]
        [HttpPost]
        [Route("getaccesstoken")]
        public async Task<IActionResult> GetAccessToken([FromBody] GetTokenRequestModel model)
        {
            // LoginTypeCode is fixed, so Identifier is always treated as an email address.
            var signInModel = new SignInModel()
            {
                LoginTypeCode = "EMAIL",
                Identifier = model.Identifier,
                Secret = model.Secret,
                IsPersistent = true
            };

            var result = await _userManager.SignIn(signInModel);
            if (result.Status == ResultStatus.Succeeded)
            {     
                _logger.LogInformation("User logged in.");
            }
            else
            {
                _logger.LogInformation("Invalid login attempt.");
            }
            try
            {
                // The token, not the status, decides the response, so a sign-in reported as
                // succeeded that carries no token still gets 400.
                if (result?.Data?.Token != null)
                {
                    return Ok(result.Data.Token);
                }
                return BadRequest();
            }
            catch { return BadRequest(); }
        }
    }
}
