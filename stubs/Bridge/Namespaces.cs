// Stand-in for the native plugin bridge's and platform plugins' namespaces (com.hg.unityinterface, hgplugin, CoreFramework):
// the scripts import them and use nothing from them. A namespace reaches another assembly only through a
// type in it, hence one internal marker each.
namespace com.hg.unityinterface { internal static class NamespaceMarker { } }
namespace hgplugin { internal static class NamespaceMarker { } }
namespace CoreFramework { internal static class NamespaceMarker { } }
