// Namespace imported by SocialNetworkingManager; no type of it is used.
namespace elbeRo.Social.UI
{
}
