/*
 * Issues and reads bearer tokens for CoreUser accounts. SignIn finds a credential by its
 * Identifier, checks the secret against the stored hash, and turns the user's id, name, external
 * flag and role codes into claims that WriteToken signs. AddJwtAuthentication registers a bearer
 * scheme that validates against the same issuer and derived key. On later requests,
 * GetCurrentUserId reads the id claim back, and GetCurrentUser loads that user once per instance.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.Tokens;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Helpers;
using SelvoRio.Common.Models;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Authentication.Jwt
{
    // Staff and external users (CoreUser) sign in with a CoreCredential and get a JWT bearer token,
    // signed with the key and issuer of the settings section Jwt, which both programs share.
    public class UserManager : IUserManager
    {
        public const string IsExternalClaim = "IsExternal";
        public const string RoleCodeClaim = "RoleCode";

        private readonly SelvoRioDbContext _context;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Cache for GetCurrentUser; the class is registered as scoped below, so the cache lasts
        /// for one request.
        /// </summary>
        private CoreUser _currentUser;

        public UserManager(SelvoRioDbContext context, IHttpContextAccessor httpContextAccessor, IConfiguration configuration)
        {
            _context = context;
            _httpContextAccessor = httpContextAccessor;
            _configuration = configuration;
        }

        public async Task<ResultModel<SignInResult>> SignIn(SignInModel model)
        {
            // Loads the user, its role links and each role along with the credential, so building
            // the claims below needs no further queries; if several credentials share an
            // Identifier, the first one found is used.
            var credential = await _context.CoreCredentials.Include(c => c.User).ThenInclude(u => u.CoreUserRoles).ThenInclude(r => r.Role)
                .FirstOrDefaultAsync(c => c.Identifier == model.Identifier);
            // An unknown identifier and a wrong secret give the same failure message and no token.
            if (credential == null || !EncryptHelper.ValidateHash(model.Secret, credential.Secret))
                return new ResultModel<SignInResult>(ResultStatus.Fail, null, new[] { "Invalid identifier or secret" });

            var user = credential.User;
            var claims = new List<Claim>
            {
                new(ClaimTypes.NameIdentifier, user.Id.ToString()),
                new(ClaimTypes.Name, user.Name ?? credential.Identifier),
                new(IsExternalClaim, user.IsExternal.ToString())
            };
            // Adds one RoleCode claim per role link; a role without a Code gives an empty-string
            // claim, because Claim rejects a null value.
            claims.AddRange(user.CoreUserRoles.Select(r => new Claim(RoleCodeClaim, r.Role.Code ?? string.Empty)));
            return new ResultModel<SignInResult>(ResultStatus.Succeeded, new SignInResult { Token = WriteToken(_configuration, claims, model.IsPersistent) }, null);
        }

        /// <summary>A bearer token of the settings section Jwt carrying the claims (staff and website customers alike).</summary>
        public static string WriteToken(IConfiguration configuration, IEnumerable<Claim> claims, bool isPersistent)
        {
            var settings = configuration.GetSection("Jwt");
            // The issuer also serves as the audience, which is why validation expects the same
            // value for both. The lifetime in minutes comes from PersistentMinutes or Minutes,
            // defaulting to 10080 (one week) or 480 (eight hours) when those keys are absent.
            var token = new JwtSecurityToken(settings["Issuer"], settings["Issuer"], claims,
                expires: DateTime.UtcNow.AddMinutes(isPersistent ? settings.GetValue("PersistentMinutes", 7 * 24 * 60) : settings.GetValue("Minutes", 8 * 60)),
                signingCredentials: new SigningCredentials(SigningKey(configuration), SecurityAlgorithms.HmacSha256));
            return new JwtSecurityTokenHandler().WriteToken(token);
        }

        public Guid GetCurrentUserId()
        {
            // Null-conditional access turns a missing HttpContext or user into null, and TryParse
            // turns that, or a malformed claim, into Guid.Empty.
            var id = _httpContextAccessor.HttpContext?.User?.FindFirstValue(ClaimTypes.NameIdentifier);
            return Guid.TryParse(id, out var userId) ? userId : Guid.Empty;
        }

        public CoreUser GetCurrentUser()
        {
            var userId = GetCurrentUserId();
            if (userId == Guid.Empty)
                return null;
            // The ??= caches only a found user, so a null result is queried again on the next
            // call; the entity is tracked by the request's context, so changes to it can be saved
            // there.
            return _currentUser ??= _context.CoreUsers.Include(u => u.CoreUserRoles).ThenInclude(r => r.Role)
                .Include(u => u.CoreCredentials).FirstOrDefault(u => u.Id == userId);
        }

        /// <summary>
        /// Hashing the configured Jwt:Key text with SHA-256 always yields 32 bytes, whatever the
        /// text's length, which meets the 256-bit minimum the token library requires for
        /// HMAC-SHA256; writer and validator both derive the key here, so they always agree.
        /// </summary>
        private static SymmetricSecurityKey SigningKey(IConfiguration configuration) =>
            new(System.Security.Cryptography.SHA256.HashData(Encoding.UTF8.GetBytes(configuration.GetSection("Jwt")["Key"])));

        /// <summary>The bearer scheme that accepts the tokens SignIn issues, and IUserManager for the request.</summary>
        public static AuthenticationBuilder AddJwtAuthentication(IServiceCollection services, IConfiguration configuration)
        {
            services.AddHttpContextAccessor();
            // Scoped, so each request gets its own UserManager and its own current-user cache.
            services.AddScoped<IUserManager, UserManager>();
            return services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(options =>
            {
                // Keeps each claim type exactly as it was written into the token, so lookups by
                // ClaimTypes.NameIdentifier, ClaimTypes.Name and RoleCode match what SignIn wrote.
                options.MapInboundClaims = false;
                options.TokenValidationParameters = new TokenValidationParameters
                {
                    ValidIssuer = configuration.GetSection("Jwt")["Issuer"],
                    ValidAudience = configuration.GetSection("Jwt")["Issuer"],
                    IssuerSigningKey = SigningKey(configuration),
                    NameClaimType = ClaimTypes.Name
                };
            });
        }
    }
}
