/*
 * Runs raw SQL on a DbContext, returning rows mapped to T, or running it as a command when T has
 * no public properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace SelvoRio.EntityFramework.Models
{
    public static class DbContextExtensions
    {
        public static async Task<List<T>> SqlQueryAsync<T>(this DbContext db, string sql, object[] parameters = null, CancellationToken cancellationToken = default) where T : class
        {
            if (parameters == null)
                parameters = new object[] { };
            // A T without properties cannot receive columns, so it selects the command path; the
            // query path needs T in the context's model.
            if (typeof(T).GetProperties().Any())
            {
                return await db.Set<T>().FromSqlRaw(sql, parameters).ToListAsync(cancellationToken);
            }
            else
            {
                await db.Database.ExecuteSqlRawAsync(sql, parameters, cancellationToken);
                // The command path yields null, not an empty list.
                return null;
            }
        }
    }
}
