/*
 * Contract for tech service registrations whose Filter returns a plain list rather than a
 * PagedList, unlike the other filter calls.
 */
using SelvoRio.Common.Models;
using SelvoRio.Domain.Base;
using SelvoRio.EntityFramework.Models;
using SelvoRio.EntityFramework.ViewModels;
using System.Collections.Generic;

namespace SelvoRio.Domain.Bussiness.Interfaces
{
    public interface IDoTechServiceRegisterDm : IBaseDomain<DoTechServiceRegister>
    {
        IList<DoTechServiceRegister> Filter(TechServiceRegisterFilter filter);
    }
}
