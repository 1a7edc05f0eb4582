// Namespace imported by AudioManager; no type of it is used.
namespace elbeRo.Core.Events
{
}
