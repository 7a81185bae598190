// Stand-in for DynamicText and ACG.DynamicText: the namespaces the code imports and the DynamicText component.
// The component lives in namespace Assets: JackpotUIMediator names it simply while TCPClient imports a namespace DynamicText.
namespace DynamicText { internal static class Marker { } }
namespace ACG.DynamicText { internal static class Marker { } }

namespace Assets
{
    public class DynamicText : UnityEngine.MonoBehaviour
    {
        public string text;
        public void SetText(string value) { text = value; }
    }
}
