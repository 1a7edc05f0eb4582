// Stand-ins for outside libraries of which the game only imports the namespace (nothing is used from them).
namespace P31RestKit.MiniJSON { internal static class Placeholder { } }
namespace UnityStandardAssets.Cameras { internal static class Placeholder { } }
namespace Distributions.Math { internal static class Placeholder { } }
