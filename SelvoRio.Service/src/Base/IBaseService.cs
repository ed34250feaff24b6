/*
 * Declares the generic contract every service here builds on: single and batch insert, update and
 * delete, and fetch by Guid id or fetch all, in sync and async forms, plus JSON Patch application.
 * Insert and update of one record return a ResultModel, while deletes and most batch calls return
 * an int.
 */
using SelvoRio.Common.Models;
using Microsoft.AspNetCore.JsonPatch;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace SelvoRio.Service.Base
{
    public interface IBaseService<T> where T : class
    {
        ResultModel Insert(T entity);

        int Insert(IEnumerable<T> entities);

        Task<ResultModel> InsertAsync(T entity);

        Task<int> InsertAsync(IEnumerable<T> entities);

        /// <summary>
        /// Unlike the other writes, Patch returns nothing, so callers get no count or result from
        /// it.
        /// </summary>
        void Patch(T entity, JsonPatchDocument<T> patchDto);

        ResultModel Update(T entity);

        Task<ResultModel> UpdateAsync(T entity);

        Task<int> UpdateAsync(IEnumerable<T> entities);

        /// <summary>
        /// This list overload returns a ResultModel, unlike the IEnumerable overload of
        /// UpdateAsync, which returns a count.
        /// </summary>
        ResultModel Update(IList<T> entities);

        int Delete(T entity);

        int Delete(IEnumerable<T> entities);

        T GetById(Guid id);

        Task<T> GetByIdAsync(Guid id);

        IList<T> GetAll();

        Task<IList<T>> GetAllAsync();

        Task<int> DeleteAsync(T entity);

        Task<int> DeleteAsync(IEnumerable<T> entities);
    }
}
