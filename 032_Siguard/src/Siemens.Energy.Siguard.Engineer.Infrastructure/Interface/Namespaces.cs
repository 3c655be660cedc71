// Namespaces the Engineer's parts name in using lines and that hold nothing of their own.
namespace Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Events
{
}

namespace Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Serivces
{
}

namespace Siemens.Energy.Siguard.Engineer.Data.ConfigData
{
}
