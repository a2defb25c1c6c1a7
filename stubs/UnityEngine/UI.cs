// Stand-in for the Unity engine (UnityEngine.UI): graphics, buttons, sliders, layout and canvas components.
// Plain components that keep what is set on them; not Unity's code.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        Material m_material;
        public Material material { get => m_material ? m_material : m_material = new Material(); }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic { public Sprite sprite; }
    public class Text : Graphic { public string text = ""; }
    public class RawImage : Graphic { public Rect uvRect = new Rect(0, 0, 1, 1); }

    public class Selectable : MonoBehaviour { public bool interactable = true; }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        float m_minValue, m_maxValue = 1, m_value;
        public float maxValue { get => m_maxValue; set { m_maxValue = value; this.value = m_value; } }
        /// <summary>
        /// Clamps as Unity's Slider does, but fires no onValueChanged, which this stub lacks, and
        /// the minimum stays at zero.
        /// </summary>
        public float value { get => m_value; set => m_value = value < m_minValue ? m_minValue : value > m_maxValue ? m_maxValue : value; }
    }

    public class VerticalLayoutGroup : Behaviour { }
    public class CanvasScaler : Behaviour { public float matchWidthOrHeight; }
    public class Canvas : Behaviour { }
}
