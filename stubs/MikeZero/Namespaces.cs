// Namespaces of the outside DFS selection library that this library's files only import. A
// namespace is seen from another assembly only through a type in it, hence the empty markers.
namespace LANNOLOR.Generic.DfsSelection { internal static class NamespaceMarker { } }
namespace LANNOLOR.Generic.DfsSelection.GUI { internal static class NamespaceMarker { } }
