/*
 * Turns each procedure call of the base class into one SELECT over a PostgreSQL set-returning
 * function and returns the rows as a list of the matching result type. Every override goes through
 * QueryAsync, which names each argument, binds the values as Npgsql parameters and reads the rows
 * through the context's keyless result sets. Each result type must be registered in the model, as
 * SelvoRioDbContext.OnModelCreating does.
 */
using Microsoft.EntityFrameworkCore;
using Npgsql;

namespace SelvoRio.EntityFramework.Models
{
    // The procedure calls of SelvoRioDbContextProcedures on PostgreSQL: each sp_ is a function of
    // SelvoRioDbContext.sql that returns its result set; PostgreSQL has no return codes, so
    // returnValue is set to 0.
    public class PostgreSqlDbContextProcedures : SelvoRioDbContextProcedures
    {
        /// <summary>
        /// QueryAsync needs Set&lt;T&gt; from the same context that the base class receives.
        /// </summary>
        private readonly SelvoRioDbContext _context;

        public PostgreSqlDbContextProcedures(SelvoRioDbContext context) : base(context)
        {
            _context = context;
        }

        private async Task<List<T>> QueryAsync<T>(string function, OutputParameter<int> returnValue, CancellationToken cancellationToken, params NpgsqlParameter[] parameters) where T : class
        {
            var arguments = string.Join(", ", parameters.Select(p => $"\"{p.ParameterName}\" => @{p.ParameterName}"));
            var result = await _context.Set<T>().FromSqlRaw($"SELECT * FROM \"{function}\"({arguments})", parameters).ToListAsync(cancellationToken);
            returnValue?.SetValue(0);
            return result;
        }

        public override Task<List<sp_GenerateExpenseCodeResult>> sp_GenerateExpenseCodeAsync(OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
            => QueryAsync<sp_GenerateExpenseCodeResult>("sp_GenerateExpenseCode", returnValue, cancellationToken);

        public override Task<List<sp_GenerateInvoiceCodeResult>> sp_GenerateInvoiceCodeAsync(OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
            => QueryAsync<sp_GenerateInvoiceCodeResult>("sp_GenerateInvoiceCode", returnValue, cancellationToken);

        /// <summary>
        /// A null d365Code is sent as DBNull.Value, so the function receives SQL NULL.
        /// </summary>
        public override Task<List<sp_GenerateReceiptCodeResult>> sp_GenerateReceiptCodeAsync(string d365Code, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
            => QueryAsync<sp_GenerateReceiptCodeResult>("sp_GenerateReceiptCode", returnValue, cancellationToken, new NpgsqlParameter("d365Code", (object)d365Code ?? DBNull.Value));

        public override Task<List<sp_GenerateRefundRequestCodeResult>> sp_GenerateRefundRequestCodeAsync(OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
            => QueryAsync<sp_GenerateRefundRequestCodeResult>("sp_GenerateRefundRequestCode", returnValue, cancellationToken);

        public override Task<List<sp_GenerateSaleOrderCodeResult>> sp_GenerateSaleOrderCodeAsync(OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
            => QueryAsync<sp_GenerateSaleOrderCodeResult>("sp_GenerateSaleOrderCode", returnValue, cancellationToken);

        public override Task<List<sp_GetMenusResult>> sp_GetMenusAsync(Guid? userId, OutputParameter<int> returnValue = null, CancellationToken cancellationToken = default)
            => QueryAsync<sp_GetMenusResult>("sp_GetMenus", returnValue, cancellationToken, new NpgsqlParameter("userId", (object)userId ?? DBNull.Value));
    }
}
