/*
 * Wraps eight SQL Server stored procedures as async methods over a shared SelvoRioDbContext. Each
 * method builds SqlParameter objects and runs an EXEC statement that captures the procedure's
 * RETURN status in @returnValue. Once the await finishes, it copies the output values into the
 * OutputParameter holders the caller passed in. The five code generators and sp_GetMenus read rows
 * through the context's SqlQueryAsync into result classes. sp_QueryData and sp_SearchData run
 * ExecuteSqlRawAsync instead, so their data comes back only through total, groupJson and the
 * return status. No holder has a value until the returned task completes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models
{
    /// <summary>
    /// Contract for the procedure calls; any returnValue argument left null means the procedure's
    /// RETURN status is read from SQL Server but dropped.
    /// </summary>
    public interface ISelvoRioDbContextProcedures
    {
        /// <summary>
        /// Same call shape as the others: an optional status holder and a cancellation token, with
        /// the generated rows as the result.
        /// </summary>
        Task<List<sp_GenerateExpenseCodeResult>> sp_GenerateExpenseCodeAsync(OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default);
        Task<List<sp_GenerateInvoiceCodeResult>> sp_GenerateInvoiceCodeAsync(OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// d365Code is the only input; null is sent as SQL NULL.
        /// </summary>
        Task<List<sp_GenerateReceiptCodeResult>> sp_GenerateReceiptCodeAsync(string d365Code, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default);
        Task<List<sp_GenerateRefundRequestCodeResult>> sp_GenerateRefundRequestCodeAsync(OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default);
        Task<List<sp_GenerateSaleOrderCodeResult>> sp_GenerateSaleOrderCodeAsync(OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// userId may be null, and it then reaches the procedure as SQL NULL.
        /// </summary>
        Task<List<sp_GetMenusResult>> sp_GetMenusAsync(Guid? userId, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// total and groupJson are in-out holders: their current values go to the procedure and its
        /// output values come back into them. The int result is the affected-row count from
        /// ExecuteSqlRawAsync, not a data set.
        /// </summary>
        Task<int> sp_QueryDataAsync(Guid? moduleId, Guid? viewId, string orderExpression, int? pageIndex, int? pageSize, Guid? userId, OutputParameter<int?> total, OutputParameter<string> groupJson, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// Same parameters and same flow as sp_QueryDataAsync, aimed at sp_SearchData.
        /// </summary>
        Task<int> sp_SearchDataAsync(Guid? moduleId, Guid? viewId, string orderExpression, int? pageIndex, int? pageSize, Guid? userId, OutputParameter<int?> total, OutputParameter<string> groupJson, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// Each call builds fresh parameter objects, so the one context instance is the only state
    /// shared between calls.
    /// </summary>
    public class SelvoRioDbContextProcedures : ISelvoRioDbContextProcedures
    {
        private readonly SelvoRioDbContext _context;

        /// <summary>
        /// Stores the context as given; every procedure call runs on that context's connection.
        /// </summary>
        public SelvoRioDbContextProcedures(SelvoRioDbContext context)
        {
            _context = context;
        }

        /// <summary>
        /// The status parameter is Output with no Value, and the EXEC text assigns the procedure's
        /// RETURN into it. Its value is read only after the rows have been fetched.
        /// </summary>
        public virtual async Task<List<sp_GenerateExpenseCodeResult>> sp_GenerateExpenseCodeAsync(OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
        {
            var parameterreturnValue = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "returnValue",
                Direction = System.Data.ParameterDirection.Output,
                SqlDbType = System.Data.SqlDbType.Int,
            };

            Microsoft.Data.SqlClient.SqlParameter[] _sqlParameters = new Microsoft.Data.SqlClient.SqlParameter[]
            {
                parameterreturnValue,
            };
            // The result rows are mapped to sp_GenerateExpenseCodeResult, whose only column is
            // Code.
            var result = await _context.SqlQueryAsync<sp_GenerateExpenseCodeResult>("EXEC @returnValue = [dbo].[sp_GenerateExpenseCode]", _sqlParameters, cancellationToken);

            // Runs after the await because output values are filled only once execution completes;
            // the ?. skips the copy when no holder was passed.
            returnValue?.SetValue(parameterreturnValue.Value);

            return result;
        }

        /// <summary>
        /// Same steps as sp_GenerateExpenseCodeAsync, calling sp_GenerateInvoiceCode with no input
        /// parameters.
        /// </summary>
        public virtual async Task<List<sp_GenerateInvoiceCodeResult>> sp_GenerateInvoiceCodeAsync(OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
        {
            var parameterreturnValue = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "returnValue",
                Direction = System.Data.ParameterDirection.Output,
                SqlDbType = System.Data.SqlDbType.Int,
            };

            Microsoft.Data.SqlClient.SqlParameter[] _sqlParameters = new Microsoft.Data.SqlClient.SqlParameter[]
            {
                parameterreturnValue,
            };
            // Rows map to sp_GenerateInvoiceCodeResult.Code.
            var result = await _context.SqlQueryAsync<sp_GenerateInvoiceCodeResult>("EXEC @returnValue = [dbo].[sp_GenerateInvoiceCode]", _sqlParameters, cancellationToken);

            returnValue?.SetValue(parameterreturnValue.Value);

            return result;
        }

        public virtual async Task<List<sp_GenerateReceiptCodeResult>> sp_GenerateReceiptCodeAsync(string d365Code, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
        {
            var parameterreturnValue = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "returnValue",
                Direction = System.Data.ParameterDirection.Output,
                SqlDbType = System.Data.SqlDbType.Int,
            };

            Microsoft.Data.SqlClient.SqlParameter[] _sqlParameters = new Microsoft.Data.SqlClient.SqlParameter[]
            {

                new Microsoft.Data.SqlClient.SqlParameter
                {
                    // VarChar with Size 100 limits what SqlClient sends, so a 120-character code
                    // reaches the procedure as its first 100 characters. A null string becomes
                    // DBNull.
                    ParameterName = "d365Code",
                    Size = 100,
                    Value = d365Code ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.VarChar,
                },
                parameterreturnValue,
            };
            // The placeholder name must match ParameterName "d365Code"; SqlClient binds by name.
            var result = await _context.SqlQueryAsync<sp_GenerateReceiptCodeResult>("EXEC @returnValue = [dbo].[sp_GenerateReceiptCode] @d365Code", _sqlParameters, cancellationToken);

            returnValue?.SetValue(parameterreturnValue.Value);

            return result;
        }

        /// <summary>
        /// Same steps as sp_GenerateExpenseCodeAsync, calling sp_GenerateRefundRequestCode.
        /// </summary>
        public virtual async Task<List<sp_GenerateRefundRequestCodeResult>> sp_GenerateRefundRequestCodeAsync(OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
        {
            var parameterreturnValue = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "returnValue",
                Direction = System.Data.ParameterDirection.Output,
                SqlDbType = System.Data.SqlDbType.Int,
            };

            Microsoft.Data.SqlClient.SqlParameter[] _sqlParameters = new Microsoft.Data.SqlClient.SqlParameter[]
            {
                parameterreturnValue,
            };
            var result = await _context.SqlQueryAsync<sp_GenerateRefundRequestCodeResult>("EXEC @returnValue = [dbo].[sp_GenerateRefundRequestCode]", _sqlParameters, cancellationToken);

            returnValue?.SetValue(parameterreturnValue.Value);

            return result;
        }

        /// <summary>
        /// Same steps as sp_GenerateExpenseCodeAsync, calling sp_GenerateSaleOrderCode.
        /// </summary>
        public virtual async Task<List<sp_GenerateSaleOrderCodeResult>> sp_GenerateSaleOrderCodeAsync(OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
        {
            var parameterreturnValue = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "returnValue",
                Direction = System.Data.ParameterDirection.Output,
                SqlDbType = System.Data.SqlDbType.Int,
            };

            Microsoft.Data.SqlClient.SqlParameter[] _sqlParameters = new Microsoft.Data.SqlClient.SqlParameter[]
            {
                parameterreturnValue,
            };
            var result = await _context.SqlQueryAsync<sp_GenerateSaleOrderCodeResult>("EXEC @returnValue = [dbo].[sp_GenerateSaleOrderCode]", _sqlParameters, cancellationToken);

            returnValue?.SetValue(parameterreturnValue.Value);

            return result;
        }

        /// <summary>
        /// Returns menu rows mapped to sp_GetMenusResult; the status is captured the same way as in
        /// the generators.
        /// </summary>
        public virtual async Task<List<sp_GetMenusResult>> sp_GetMenusAsync(Guid? userId, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
        {
            var parameterreturnValue = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "returnValue",
                Direction = System.Data.ParameterDirection.Output,
                SqlDbType = System.Data.SqlDbType.Int,
            };

            Microsoft.Data.SqlClient.SqlParameter[] _sqlParameters = new Microsoft.Data.SqlClient.SqlParameter[]
            {

                new Microsoft.Data.SqlClient.SqlParameter
                {
                    // An empty userId goes to the procedure as NULL rather than Guid.Empty, so
                    // HasValue decides the value that is sent.
                    ParameterName = "userId",
                    Value = userId.HasValue ? userId : Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.UniqueIdentifier,
                },
                parameterreturnValue,
            };
            var result = await _context.SqlQueryAsync<sp_GetMenusResult>("EXEC @returnValue = [dbo].[sp_GetMenus] @userId", _sqlParameters, cancellationToken);

            returnValue?.SetValue(parameterreturnValue.Value);

            return result;
        }

        /// <summary>
        /// Runs sp_QueryData without reading rows; the caller gets its results from total,
        /// groupJson and the status once the task completes.
        /// </summary>
        public virtual async Task<int> sp_QueryDataAsync(Guid? moduleId, Guid? viewId, string orderExpression, int? pageIndex, int? pageSize, Guid? userId, OutputParameter<int?> total, OutputParameter<string> groupJson, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
        {
            // InputOutput seeds @total with the holder's current value. A null holder or a null
            // value sends SQL NULL, so an input of 5 goes in as 5 and comes back as whatever the
            // procedure sets.
            var parametertotal = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "total",
                Value = total?._value ?? Convert.DBNull,
                Direction = System.Data.ParameterDirection.InputOutput,
                SqlDbType = System.Data.SqlDbType.Int,
            };
            // Size -1 makes this NVARCHAR(MAX), so a groupJson of any length comes back in full.
            var parametergroupJson = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "groupJson",
                Size = -1,
                Value = groupJson?._value ?? Convert.DBNull,
                Direction = System.Data.ParameterDirection.InputOutput,
                SqlDbType = System.Data.SqlDbType.NVarChar,
            };
            // Pure Output: the procedure's RETURN status, never sent in.
            var parameterreturnValue = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "returnValue",
                Direction = System.Data.ParameterDirection.Output,
                SqlDbType = System.Data.SqlDbType.Int,
            };

            // Each value binds by name, but the EXEC string passes them positionally, so the
            // placeholder order there must match the procedure's own parameter order.
            Microsoft.Data.SqlClient.SqlParameter[] _sqlParameters = new Microsoft.Data.SqlClient.SqlParameter[]
            {

                new Microsoft.Data.SqlClient.SqlParameter
                {
                    ParameterName = "moduleId",
                    Value = moduleId.HasValue ? moduleId : Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.UniqueIdentifier,
                },

                new Microsoft.Data.SqlClient.SqlParameter
                {
                    ParameterName = "viewId",
                    Value = viewId.HasValue ? viewId : Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.UniqueIdentifier,
                },

                new Microsoft.Data.SqlClient.SqlParameter
                {
                    ParameterName = "orderExpression",
                    Size = 500,
                    Value = orderExpression ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.VarChar,
                },

                new Microsoft.Data.SqlClient.SqlParameter
                {
                    ParameterName = "pageIndex",
                    Value = pageIndex.HasValue ? pageIndex : Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },

                new Microsoft.Data.SqlClient.SqlParameter
                {
                    ParameterName = "pageSize",
                    Value = pageSize.HasValue ? pageSize : Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },

                new Microsoft.Data.SqlClient.SqlParameter
                {
                    ParameterName = "userId",
                    Value = userId.HasValue ? userId : Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.UniqueIdentifier,
                },
                parametertotal,
                parametergroupJson,
                parameterreturnValue,
            };
            // ExecuteSqlRawAsync discards any rows and returns the affected-row count, which is
            // what this method returns.
            var result = await _context.Database.ExecuteSqlRawAsync("EXEC @returnValue = [dbo].[sp_QueryData] @moduleId, @viewId, @orderExpression, @pageIndex, @pageSize, @userId, @total OUTPUT, @groupJson OUTPUT", _sqlParameters, cancellationToken);

            // total and groupJson have no null check here, unlike returnValue, so callers must
            // always pass both holders.
            total.SetValue(parametertotal.Value);
            groupJson.SetValue(parametergroupJson.Value);
            returnValue?.SetValue(parameterreturnValue.Value);

            return result;
        }

        /// <summary>
        /// Mirrors sp_QueryDataAsync step for step, calling sp_SearchData; a change to one usually
        /// needs the same change in the other.
        /// </summary>
        public virtual async Task<int> sp_SearchDataAsync(Guid? moduleId, Guid? viewId, string orderExpression, int? pageIndex, int? pageSize, Guid? userId, OutputParameter<int?> total, OutputParameter<string> groupJson, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
        {
            // Same in-out seeding as in sp_QueryDataAsync: the holder's current value, or SQL
            // NULL.
            var parametertotal = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "total",
                Value = total?._value ?? Convert.DBNull,
                Direction = System.Data.ParameterDirection.InputOutput,
                SqlDbType = System.Data.SqlDbType.Int,
            };
            // NVARCHAR(MAX) through Size -1, so long JSON is not cut.
            var parametergroupJson = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "groupJson",
                Size = -1,
                Value = groupJson?._value ?? Convert.DBNull,
                Direction = System.Data.ParameterDirection.InputOutput,
                SqlDbType = System.Data.SqlDbType.NVarChar,
            };
            var parameterreturnValue = new Microsoft.Data.SqlClient.SqlParameter
            {
                ParameterName = "returnValue",
                Direction = System.Data.ParameterDirection.Output,
                SqlDbType = System.Data.SqlDbType.Int,
            };

            Microsoft.Data.SqlClient.SqlParameter[] _sqlParameters = new Microsoft.Data.SqlClient.SqlParameter[]
            {

                new Microsoft.Data.SqlClient.SqlParameter
                {
                    ParameterName = "moduleId",
                    Value = moduleId.HasValue ? moduleId : Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.UniqueIdentifier,
                },

                new Microsoft.Data.SqlClient.SqlParameter
                {
                    ParameterName = "viewId",
                    Value = viewId.HasValue ? viewId : Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.UniqueIdentifier,
                },

                new Microsoft.Data.SqlClient.SqlParameter
                {
                    ParameterName = "orderExpression",
                    Size = 500,
                    Value = orderExpression ?? Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.VarChar,
                },

                new Microsoft.Data.SqlClient.SqlParameter
                {
                    ParameterName = "pageIndex",
                    Value = pageIndex.HasValue ? pageIndex : Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },

                new Microsoft.Data.SqlClient.SqlParameter
                {
                    ParameterName = "pageSize",
                    Value = pageSize.HasValue ? pageSize : Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.Int,
                },

                new Microsoft.Data.SqlClient.SqlParameter
                {
                    ParameterName = "userId",
                    Value = userId.HasValue ? userId : Convert.DBNull,
                    SqlDbType = System.Data.SqlDbType.UniqueIdentifier,
                },
                parametertotal,
                parametergroupJson,
                parameterreturnValue,
            };
            // Same positional EXEC as sp_QueryData, so the argument order must match
            // sp_SearchData's parameter list.
            var result = await _context.Database.ExecuteSqlRawAsync("EXEC @returnValue = [dbo].[sp_SearchData] @moduleId, @viewId, @orderExpression, @pageIndex, @pageSize, @userId, @total OUTPUT, @groupJson OUTPUT", _sqlParameters, cancellationToken);

            // The holders are written only after execution completes; before that they keep their
            // old values.
            total.SetValue(parametertotal.Value);
            groupJson.SetValue(parametergroupJson.Value);
            returnValue?.SetValue(parameterreturnValue.Value);

            return result;
        }
    }
}
