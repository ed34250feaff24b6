// Namespaces that files of this project import without using a type of them; declared so the
// imports resolve.
namespace SelvoRio.EntityFramework.ViewModels.Contact { }
namespace System.Data.SqlClient { }
