/*
 * Implements IRepository<T> over one SelvoRioDbContext and resolves DbSet<T> on every access, so
 * all repositories built on the same context share one change tracker. Reads either compose
 * IQueryable queries or pull every row into memory before a Func predicate runs. Writes only
 * change tracked entity states until SaveChanges is called. Update and Delete first detach any
 * other tracked instance with the same key. ExcuteStoreProcedure bypasses EF mapping, running a
 * PostgreSQL function on the context's connection and filling results by reflection.
 */
using System.Data.Common;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Npgsql;
using SelvoRio.EntityFramework.Models;

namespace SelvoRio.Repository
{
    public class Repository<T> : IRepository<T> where T : class
    {
        private readonly SelvoRioDbContext _context;

        public Repository(SelvoRioDbContext context)
        {
            _context = context;
        }

        private DbSet<T> Entities => _context.Set<T>();

        public IQueryable<T> Table => Entities;

        public IQueryable<T> TableNoTracking => Entities.AsNoTracking();

        /// <summary>
        /// Chains the includes in order onto the set, so two includes give
        /// Entities.Include(a).Include(b); with none, the bare set comes back.
        /// </summary>
        public IQueryable<T> Include(params Expression<Func<T, object>>[] includes)
            => includes.Aggregate((IQueryable<T>)Entities, (query, include) => query.Include(include));

        /// <summary>
        /// Every row is loaded and tracked before the predicate runs. The result is deferred, so
        /// the table is read again each time it is enumerated.
        /// </summary>
        public IEnumerable<T> Where(Func<T, bool> predicate) => Entities.AsEnumerable().Where(predicate);

        /// <summary>
        /// Throws InvalidOperationException when more than one loaded row matches.
        /// </summary>
        public T SingleOrDefault(Func<T, bool> predicate) => Entities.AsEnumerable().SingleOrDefault(predicate);

        public T FirstOrDefault(Func<T, bool> predicate) => Entities.AsEnumerable().FirstOrDefault(predicate);

        /// <summary>
        /// A null id returns null without a query. Find checks tracked entities before querying the
        /// database.
        /// </summary>
        public T GetById(object id) => id == null ? null : Entities.Find(id);

        public IList<T> GetAll() => Entities.ToList();

        public void Insert(T entity) => Entities.Add(entity);

        public void Insert(IEnumerable<T> entities) => Entities.AddRange(entities);

        public void Add(T entity) => Entities.Add(entity);

        /// <summary>
        /// Untrack must run first, or Update fails when another instance with this key is tracked.
        /// Update marks every property as modified.
        /// </summary>
        public void Update(T entity)
        {
            Untrack(entity);
            Entities.Update(entity);
        }

        public void Update(IEnumerable<T> entities)
        {
            // Materialised once, so Untrack and UpdateRange see the same instances even when the
            // input is a lazy sequence.
            var list = entities.ToList();
            list.ForEach(Untrack);
            Entities.UpdateRange(list);
        }

        // A row read earlier under the same key (an in-memory Where reads every row) gives way to the
        // instance being saved or deleted, instead of failing as "already tracked".
        private void Untrack(T entity)
        {
            // A keyless entity type has no primary key, so nothing is looked up or detached.
            var key = _context.Model.FindEntityType(typeof(T))?.FindPrimaryKey();
            // Key values are read from the entity in key-property order; a property with no
            // PropertyInfo contributes null.
            var tracked = key == null ? null : Entities.Local.FindEntryUntyped(key.Properties.Select(p => p.PropertyInfo?.GetValue(entity)));
            // When this same instance is already tracked it is left alone, so its current state
            // carries into Update or Remove.
            if (tracked != null && !ReferenceEquals(tracked.Entity, entity))
                tracked.State = EntityState.Detached;
        }

        public void Delete(T entity)
        {
            Untrack(entity);
            Entities.Remove(entity);
        }

        public void Delete(IEnumerable<T> entities)
        {
            var list = entities.ToList();
            list.ForEach(Untrack);
            Entities.RemoveRange(list);
        }

        /// <summary>
        /// Matching rows come from the tracker's own loaded instances, so no Untrack is needed
        /// before RemoveRange.
        /// </summary>
        public void Delete(Func<T, bool> predicate) => Entities.RemoveRange(Entities.AsEnumerable().Where(predicate).ToList());

        // Runs the PostgreSQL function of that name, passing each SqlParameter's name and value, and
        // fills TR's properties from the columns of the same name.
        public IList<TR> ExcuteStoreProcedure<TR>(string name, params object[] parameters) where TR : new()
        {
            // Every argument must be a DbParameter, or Cast throws InvalidCastException. A
            // SqlParameter named "@userId" becomes an NpgsqlParameter named "userId", and a null
            // value becomes DBNull.
            var arguments = (parameters ?? Array.Empty<object>()).Cast<DbParameter>()
                .Select(p => new NpgsqlParameter(p.ParameterName.TrimStart('@'), p.Value ?? DBNull.Value)).ToArray();
            var connection = _context.Database.GetDbConnection();
            // Records whether this method opened the connection, so it closes only a connection it
            // opened and leaves one opened by EF as it was.
            var opened = connection.State != System.Data.ConnectionState.Open;
            if (opened)
                connection.Open();
            try
            {
                using var command = connection.CreateCommand();
                // Named-argument notation: for name fn with one argument userId, the text is
                // SELECT * FROM "fn"("userId" => @userId), so argument order does not matter and
                // the quotes keep the names' case.
                command.CommandText = $"SELECT * FROM \"{name}\"({string.Join(", ", arguments.Select(p => $"\"{p.ParameterName}\" => @{p.ParameterName}"))})";
                command.Parameters.AddRange(arguments);
                using var reader = command.ExecuteReader();
                var result = new List<TR>();
                while (reader.Read())
                {
                    var row = new TR();
                    for (var i = 0; i < reader.FieldCount; i++)
                    {
                        // Columns match properties case-insensitively. Unmatched or read-only
                        // properties, and NULL columns, are skipped and keep their defaults;
                        // SetValue throws when the column's type does not fit the property.
                        var property = typeof(TR).GetProperty(reader.GetName(i), System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
                        if (property != null && property.CanWrite && !reader.IsDBNull(i))
                            property.SetValue(row, reader.GetValue(i));
                    }
                    result.Add(row);
                }
                return result;
            }
            finally
            {
                // Runs after an exception too, so a connection opened here is never left open.
                if (opened)
                    connection.Close();
            }
        }

        /// <summary>
        /// Persists everything staged on the shared context, including changes made through other
        /// repositories on it.
        /// </summary>
        public int SaveChanges() => _context.SaveChanges();
    }
}
