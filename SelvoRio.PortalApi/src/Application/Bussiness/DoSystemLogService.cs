/*
 * Reads the system log entries for one object, filtered by log type and returned oldest first,
 * using the unit of work supplied to the base class.
 */
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Enums;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvoRio.Application.Bussiness
{
    public sealed class DoSystemLogService : BaseApplicationService<DoSystemLog>, IDoSystemLogService
    {
        public DoSystemLogService(IUnitOfWork uow, IUserManager userManager) : base(uow, userManager)
        {
        }

        public List<DoSystemLog> GetSystemLogByType(Guid objectId, SytemLogTypeEnum type)
        {
            // The enum is cast to int to match the stored Type column. An object with no matching
            // entries yields an empty list.
            return _uow.Repository<DoSystemLog>().Table
                .Where(x => x.ObjectId == objectId && x.Type == (int)type)
                .OrderBy(x => x.CreatedDate)
                .ToList();
        }
    }
}
