// Stand-in for the namespace of prime31's P31RestKit.dll (outside code), imported by
// SocialNetworkingManager; no type of it is used. An empty namespace is not carried into another
// assembly, so it holds one internal marker type.
namespace P31RestKit.MiniJSON
{
    internal static class NamespaceMarker
    {
    }
}
