// Stand-in for four CAB namespaces the modules name in using directives without using any of
// their types (Microsoft.Practices.CompositeUI.Collections, .Services, .Configuration, .DataBinding). A namespace
// exists in an assembly only through a type, so each holds an empty internal marker.
namespace Microsoft.Practices.CompositeUI.Collections
{
    internal static class NamespaceMarker { }
}

namespace Microsoft.Practices.CompositeUI.Services
{
    internal static class NamespaceMarker { }
}

namespace Microsoft.Practices.CompositeUI.Configuration
{
    internal static class NamespaceMarker { }
}

namespace Microsoft.Practices.CompositeUI.DataBinding
{
    internal static class NamespaceMarker { }
}
