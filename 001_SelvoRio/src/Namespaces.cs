// Namespaces that files of this program import without using a type of them; declared so the
// imports resolve.
namespace SelvoRio.EntityFramework.Enum { }
