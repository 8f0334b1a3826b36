// Stand-in for namespaces that src/ imports with `using` and never uses (AssemblyCSharp, AdsSDK, ServiceBroker,
// Common.ServicesBrokerInterfaces). C# knows a namespace only through a type in it, hence one empty marker class each.

namespace AssemblyCSharp
{
    internal static class NamespaceMarker { }
}

namespace AdsSDK
{
    internal static class NamespaceMarker { }
}

namespace ServiceBroker
{
    internal static class NamespaceMarker { }
}

namespace Common.ServicesBrokerInterfaces
{
    internal static class NamespaceMarker { }
}
