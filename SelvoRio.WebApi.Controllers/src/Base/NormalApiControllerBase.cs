/*
 * An empty base that gives subclasses routing by controller and action name, [ApiController]
 * binding and the need for an authenticated caller.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace SelvoRio.WebApi.Controllers.Base
{
    [ApiController]
    [Route("api/[controller]/[action]/{id?}")]
    [Authorize]
    public class NormalApiControllerBase : ControllerBase
    {
       
    }
}
