// A plain stand-in for the TextMeshPro components that the game calls, not TextMeshPro.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text = "";
    }

    public class TMP_Dropdown : Component
    {
        public int value;
    }
}
