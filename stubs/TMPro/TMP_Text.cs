// Stand-ins for TextMeshPro's text and input field: what they hold, no rendering.
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// TMP_Text is abstract in TextMeshPro; this stub can be added directly.
    /// </summary>
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
        public Color color = new Color(1, 1, 1);
    }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
    }
}
