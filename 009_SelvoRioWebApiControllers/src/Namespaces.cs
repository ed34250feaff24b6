// Namespaces that files of this project import without using a type of them; declared so the
// imports resolve.
namespace SelvoRio.Authentication.Constants { }
namespace SelvoRio.EntityFramework.Constant { }
namespace SelvoRio.EntityFramework.Helpers { }
namespace SelvoRio.Service.EmailService.Interfaces { }
namespace SelvoRio.Service.EmailService.ViewModels { }
