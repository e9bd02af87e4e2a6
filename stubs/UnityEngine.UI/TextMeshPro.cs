// Stand-in for TextMeshPro (TMPro): the 3D text component, keeping its text.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshPro : MaskableGraphic
    {
        [SerializeField] private string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }
    }
}
