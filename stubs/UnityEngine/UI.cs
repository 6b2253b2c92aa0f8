// Part of the Unity stand-in: UI components. Nothing is drawn or laid out; they hold the state the
// scripts set and read, and the host's click presses buttons.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        Color m_NormalColor;
        Color m_DisabledColor;

        public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }
        public Color disabledColor { get { return m_DisabledColor; } set { m_DisabledColor = value; } }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock c = new ColorBlock();
                c.m_NormalColor = new Color(1f, 1f, 1f, 1f);
                c.m_DisabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5019608f);
                return c;
            }
        }
    }

    public class Selectable : UIBehaviour
    {
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public bool interactable { get; set; } = true;
    }

    /// <summary>
    /// Unlike Unity's Button, which implements IPointerClickHandler and invokes onClick from
    /// OnPointerClick, this stub has no click method of its own.
    /// </summary>
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        float m_MinValue;
        float m_MaxValue = 1f;
        bool m_WholeNumbers;
        float m_Value;

        public RectTransform fillRect { get; set; }

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value); } }

        // Clamped to minValue..maxValue, and rounded when wholeNumbers.
        public float value { get { return m_Value; } set { Set(value); } }

        /// <summary>
        /// Unity's Slider invokes onValueChanged when this changes the value; this stub only stores
        /// it.
        /// </summary>
        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            m_Value = m_WholeNumbers ? Mathf.Round(v) : v;
        }
    }

    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Outline : UIBehaviour
    {
    }
}
