/*
 * Generic contract that the entity service interfaces here extend: each read, insert, update and
 * delete comes in a synchronous and a Task-returning form, with its outcome wrapped in
 * ResultModel. T must be a reference type. It also declares checks that answer, by record Guid,
 * whether an external user may reach that record.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SelvoRio.Common.Models;

namespace SelvoRio.Application.Contracts.Base
{
    public interface IBaseApplicationService<T> where T : class
    {
        ResultModel<T> GetById(Guid id);

        Task<ResultModel<T>> GetByIdAsync(Guid id);

        ResultModel<IList<T>> GetAll();

        Task<ResultModel<IList<T>>> GetAllAsync();

        ResultModel<T> Insert(T entity);

        Task<ResultModel<T>> InsertAsync(T entity);

        ResultModel<IEnumerable<T>> Insert(IEnumerable<T> entities);

        Task<ResultModel<IEnumerable<T>>> InsertAsync(IEnumerable<T> entities);

        ResultModel<T> Update(T entity);

        Task<ResultModel<T>> UpdateAsync(T entity);

        ResultModel<IList<T>> Update(IList<T> entities);

        Task<ResultModel<IList<T>>> UpdateAsync(IList<T> entities);

        ResultModel Delete(T entity);

        Task<ResultModel> DeleteAsync(T entity);

        ResultModel Delete(IEnumerable<T> entities);

        Task<ResultModel> DeleteAsync(IEnumerable<T> entities);

        /// <summary>
        /// These checks return a bare bool, so a refusal carries no ResultModel message.
        /// </summary>
        bool VerifyDataPermissionOfExternalUser(Guid id);
        bool VerifyRefundDataPermissionOfExternalUser(Guid id);

        bool VerifyReceiptDataPermissionOfExternalUser(Guid id);

        bool VerifyExpenseDataPermissionOfExternalUser(Guid id);

        bool VerifyUserDataPermissionOfExternalUser(Guid id);
    }
}
