/*
 * Loads public holidays together with their detail rows and saves edits to both through one unit
 * of work. Update validates first, then sets audit fields and reconciles this holiday's detail
 * rows. It then marks the header as updated and commits with SaveChange.
 */
using AutoMapper;
using SelvoRio.Application.Base;
using SelvoRio.Application.Contracts.Bussiness;
using SelvoRio.Authentication.Jwt;
using SelvoRio.Common.Enums;
using SelvoRio.Common.Models;
using SelvoRio.Domain.Uow;
using SelvoRio.EntityFramework.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;

namespace SelvoRio.Application.Bussiness
{
    public sealed class DoPublicHolidayService : BaseApplicationService<DoPublicHoliday>, IDoPublicHolidayService
    {
        public DoPublicHolidayService(IUnitOfWork uow, IUserManager userManager) : base(uow, userManager) { }

        public override ResultModel<DoPublicHoliday> GetById(Guid id)
        {
            // Single throws when no holiday has this id rather than returning an empty result; the
            // query is tracked and eagerly loads the details.
            return ReturnResultModel(_uow.Repository<DoPublicHoliday>().Table.Include(x => x.DoPublicHolidayDetails).Single(x => x.Id == id));
        }

        public override ResultModel<DoPublicHoliday> Update(DoPublicHoliday entity)
        {
            var result = new ResultModel<DoPublicHoliday>() { Messages = ValidateBeForSave(entity) };

            // Any validation message stops the update with Fail status before audit fields or
            // details are touched.
            if (result.Messages != null && result.Messages.Length > 0)
            {
                result.Status = ResultStatus.Fail;
                return result;
            }

            SetAuditFields(entity);
            UpdateDetailData(entity.DoPublicHolidayDetails.ToList(), x => x.PublicHolidayId == entity.Id);
            _uow.Repository<DoPublicHoliday>().Update(entity);
            // Zero saved rows is reported as Error, and Messages still holds whatever validation
            // returned.
            if (_uow.SaveChange() == 0)
            {
                result.Status = ResultStatus.Error;
                return result;
            }

            result.Messages = new string[] { "COMMON.MESSAGE_UPDATE_SUCCESS" };
            result.Status = ResultStatus.Success;
            result.Data = entity;
            result.RecordId = entity.Id;
            return result;
        }
    }
}
