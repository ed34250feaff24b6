namespace SelvoRio.Domain.Base
{
    /// <summary>Reads and writes one entity type through its repository; each write saves at once and returns the rows saved.</summary>
    public interface IBaseDomain<T> where T : class
    {
        T GetById(Guid id);

        IList<T> GetAll();

        int Insert(T entity);

        int Insert(IEnumerable<T> entities);

        int Update(T entity);

        int Update(IList<T> entities);

        int Delete(T entity);

        int Delete(IEnumerable<T> entities);
    }
}
