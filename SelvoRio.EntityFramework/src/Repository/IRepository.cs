/*
 * Data-access contract for one entity type T. It offers tracked and untracked queryable views,
 * in-memory predicate lookups, key lookup, staged inserts, updates and deletes, and a raw database
 * function call. The write methods only stage changes; SaveChanges persists them.
 */
using System.Linq.Expressions;

namespace SelvoRio.Repository
{
    public interface IRepository<T> where T : class
    {
        IQueryable<T> Table { get; }
        IQueryable<T> TableNoTracking { get; }
        IQueryable<T> Include(params Expression<Func<T, object>>[] includes);
        // The predicates are evaluated in memory: callers pass conditions that SQL cannot hold.
        IEnumerable<T> Where(Func<T, bool> predicate);
        T SingleOrDefault(Func<T, bool> predicate);
        T FirstOrDefault(Func<T, bool> predicate);
        /// <summary>
        /// A null id yields null in the shown implementation.
        /// </summary>
        T GetById(object id);
        IList<T> GetAll();
        void Insert(T entity);
        void Insert(IEnumerable<T> entities);
        /// <summary>
        /// Same effect as Insert(T) in the shown implementation.
        /// </summary>
        void Add(T entity);
        void Update(T entity);
        void Update(IEnumerable<T> entities);
        void Delete(T entity);
        void Delete(IEnumerable<T> entities);
        void Delete(Func<T, bool> predicate);
        /// <summary>
        /// Parameters are DbParameter objects; their names and values are passed on to the
        /// function.
        /// </summary>
        IList<TR> ExcuteStoreProcedure<TR>(string name, params object[] parameters) where TR : new();
        int SaveChanges();
    }
}
