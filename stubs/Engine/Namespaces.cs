// Stand-in for the UnityEngine.UI and UnityEngine.Video namespaces: the game only imports them.
namespace UnityEngine.UI { internal class Placeholder { } }
namespace UnityEngine.Video { internal class Placeholder { } }
