/*
 * Gives each entity domain the same CRUD over one repository. Reads pass straight through to it,
 * while each write method first queues the change in the repository and then calls SaveChanges at
 * once, returning that call's result. Subclasses override these virtual methods to reshape reads
 * or to sync child rows before calling the base write, which still saves within the same call.
 */
using SelvoRio.Repository;

namespace SelvoRio.Domain.Base
{
    public abstract class BaseDomain<T> : IBaseDomain<T> where T : class
    {
        protected readonly IRepository<T> _rep;

        protected BaseDomain(IRepository<T> rep)
        {
            _rep = rep;
        }

        public virtual T GetById(Guid id) => _rep.GetById(id);

        public virtual IList<T> GetAll() => _rep.GetAll();

        public virtual int Insert(T entity)
        {
            _rep.Insert(entity);
            return SaveChanges();
        }

        public virtual int Insert(IEnumerable<T> entities)
        {
            _rep.Insert(entities);
            return SaveChanges();
        }

        public virtual int Update(T entity)
        {
            _rep.Update(entity);
            return SaveChanges();
        }

        public virtual int Update(IList<T> entities)
        {
            _rep.Update(entities);
            return SaveChanges();
        }

        public virtual int Delete(T entity)
        {
            _rep.Delete(entity);
            return SaveChanges();
        }

        public virtual int Delete(IEnumerable<T> entities)
        {
            _rep.Delete(entities);
            return SaveChanges();
        }

        public int SaveChanges() => _rep.SaveChanges();
    }
}
