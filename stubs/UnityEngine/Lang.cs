// Stand-in for the Unity engine: the scripts name these namespaces in `using` lines only; a
// namespace is only seen across assemblies when it holds a type, so each holds an empty one.
namespace UnityScript.Lang { internal static class Empty { } }
namespace Boo.Lang { internal static class Empty { } }
