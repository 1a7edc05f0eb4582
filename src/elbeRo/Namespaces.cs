// Namespaces that the game's files import but that hold none of their types. They are declared
// here so those using directives resolve.

namespace elbeRo.Core.Events { }
namespace elbeRo.DataFlow { }
namespace elbeRo.General.DependencyManagement { }
namespace elbeRo.Pathfinding { }
namespace elbeRo.Platform.Ads { }
namespace elbeRo.Platform.PlayerPrefs { }
namespace elbeRo.Platform.Rating { }
namespace elbeRo.PlayerInput.Touch { }
namespace elbeRo.Social.FacebookBindings { }
namespace elbeRo.Social.TwitterBindings { }
namespace elbeRo.Social.UI { }
namespace elbeRo.Storage { }
namespace elbeRo.UI.Animations { }
namespace elbeRo.UI.Database { }
namespace elbeRo.UI.Scaler { }
namespace elbeRo.UI.UGUI.MajorAssets { }
namespace elbeRo.Utility { }
