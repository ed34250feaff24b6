/*
 * Gives an entity an Id of any key type, readable and settable.
 */
namespace SelvoRio.Common.Specification
{
    public interface IEntity<T>
    {
        T Id { get; set; }
    }
}
