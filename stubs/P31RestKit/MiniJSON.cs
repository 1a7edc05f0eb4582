// Stand-in for the namespace of prime31's P31RestKit.dll (outside code), imported by
// SocialNetworkingManager; no type of it is used.
namespace P31RestKit.MiniJSON
{
}
