// Namespaces that files of this project import without using a type of them; declared so the
// imports resolve.
namespace SelvoRio.Common.Extensions { }
namespace SelvoRio.Domain.Bussiness.Implements { }
namespace SelvoRio.Domain.Systems.Implements { }
