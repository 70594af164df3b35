// Stand-in for the engine's UI, events and event-system types: Graphic/Image/Text/RawImage, Slider, Toggle, Dropdown, ScrollRect, UnityEvent, EventSystem.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { if (call == null) throw new ArgumentNullException(nameof(call)); m_Listeners.Add(call); }
        public void Invoke() { foreach (var l in m_Listeners.ToArray()) l(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { if (call == null) throw new ArgumentNullException(nameof(call)); m_Listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (var l in m_Listeners.ToArray()) l(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem s_Current;  // one chosen through the setter; otherwise the first active one in the scene
        GameObject m_Selected;

        public static EventSystem current
        {
            get
            {
                if (s_Current != null && s_Current.isActiveAndEnabled) return s_Current;
                return Object.FindObjectOfType<EventSystem>();
            }
            set { s_Current = value; }
        }

        public GameObject currentSelectedGameObject { get { return m_Selected; } }

        /// <summary>
        /// Only stores the object in this stub, unlike Unity, which also sends deselect and select
        /// events to the old and new selections.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { m_Selected = selected; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        static Material s_DefaultMaterial;
        Color m_Color = new Color(1f, 1f, 1f, 1f);
        Material m_Material;

        public Color color { get { return m_Color; } set { m_Color = value; } }

        // Without a material of its own a graphic draws with the one shared default UI material.
        public Material material
        {
            get
            {
                if (m_Material != null) return m_Material;
                if (s_DefaultMaterial == null) { s_DefaultMaterial = new Material(Shader.Find("UI/Default")); s_DefaultMaterial.name = "Default UI Material"; }
                return s_DefaultMaterial;
            }
            set { m_Material = value; }
        }
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1f;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Math.Clamp(value, 0f, 1f); } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class RawImage : Graphic { }

    public class Slider : MonoBehaviour
    {
        float m_Value;

        // Kept within the slider's default range, 0 to 1.
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn = true;
    }

    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;
            public OptionData() { }
        }

        List<OptionData> m_Options = new List<OptionData>();

        public List<OptionData> options
        {
            get { if (m_Options == null) m_Options = new List<OptionData>(); return m_Options; }
            set { m_Options = value ?? new List<OptionData>(); }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition = 1f;
    }
}
