// Stand-in for Unity's UI package (UnityEngine.UI): graphics, text, buttons and the value widgets.
// Nothing is drawn; each widget keeps its state and raises its events as Unity's does.
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        // Materials a Graphic made for itself. A copied Graphic (Instantiate) that still points at
        // another Graphic's own material gets a copy of it, so no two Graphics share one by accident;
        // a material assigned from outside is kept as given, shared or not.
        private static readonly ConditionalWeakTable<Material, Graphic> s_OwnMaterials = new ConditionalWeakTable<Material, Graphic>();

        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Material m_Material;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual Material material
        {
            get
            {
                Graphic maker = null;
                if (m_Material == null)
                    m_Material = MakeOwnMaterial(null);
                else if (s_OwnMaterials.TryGetValue(m_Material, out maker) && !ReferenceEquals(maker, this))
                    m_Material = MakeOwnMaterial(m_Material);
                return m_Material;
            }
            set { m_Material = value; }
        }

        private Material MakeOwnMaterial(Material source)
        {
            Material m = source != null ? new Material(source) : new Material(Shader.Find("UI/Default"));
            m.name = name + " (UI material)";
            s_OwnMaterials.AddOrUpdate(m, this);
            return m;
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private Font m_Font;
        [SerializeField] private FontStyle m_FontStyle = FontStyle.Normal;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public FontStyle fontStyle
        {
            get { return m_FontStyle; }
            set { m_FontStyle = value; }
        }
    }

    // An outline effect on a graphic; here only its enabled state matters.
    public class Outline : UIBehaviour
    {
        [SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor
        {
            get { return m_EffectColor; }
            set { m_EffectColor = value; }
        }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;
        private bool isPointerDown;
        private bool isPointerInside;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // Set by the scene builder (the inspector's "Target Graphic"); when unset, the Graphic on
        // the same GameObject is taken on first use.
        public Graphic targetGraphic
        {
            get
            {
                if (m_TargetGraphic == null)
                    m_TargetGraphic = GetComponent<Graphic>();
                return m_TargetGraphic;
            }
            set { m_TargetGraphic = value; }
        }

        public Image image
        {
            get { return targetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }

        protected bool IsPressed()
        {
            return IsActive() && isPointerDown;
        }

        protected bool IsHighlighted()
        {
            return IsActive() && isPointerInside;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            isPointerDown = true;
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            isPointerDown = false;
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            isPointerInside = true;
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            isPointerInside = false;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        // A click counts only on an active, enabled and interactable button.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
                return;
            m_OnClick.Invoke();
        }
    }

    public class Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private int m_Value;
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public DropdownEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value)
                    return;
                m_Value = value;
                m_OnValueChanged.Invoke(m_Value);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue = 0f;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; Set(m_Value); }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; Set(m_Value); }
        }

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set { m_WholeNumbers = value; Set(m_Value); }
        }

        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        private void Set(float input)
        {
            float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_WholeNumbers)
                newValue = Mathf.Round(newValue);
            if (newValue == m_Value)
                return;
            m_Value = newValue;
            m_OnValueChanged.Invoke(newValue);
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] private string m_Text = "";
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                string newText = value ?? "";
                if (newText == m_Text)
                    return;
                m_Text = newText;
                m_OnValueChanged.Invoke(m_Text);
            }
        }
    }
}

// Only the namespace is needed (a using in src); nothing in it is used.
namespace UnityEngine.UIElements
{
    public class VisualElement { }
}
