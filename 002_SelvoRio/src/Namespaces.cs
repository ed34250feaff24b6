// Namespaces that files of this program import without using a type of them; declared so the
// imports resolve.
namespace SelvoRio.Application.Configs { }
namespace SelvoRio.Application.Contracts.Dtos.Users { }
namespace SelvoRio.Application.Contracts.Systems.ViewModels { }
namespace SelvoRio.Common.Exceptions { }
namespace SelvoRio.D365Client.CoreData { }
namespace SelvoRio.OracleDB.Common { }
namespace SelvoRio.OracleDB.CoreData { }
namespace SelvoRio.Service.Helpers { }
namespace SelvoRio.Service.Mapping { }
