// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.EventSystems.UIBehaviour) and the Canvas types of
// UnityEngine: components that keep the values set on them. Nothing is drawn or laid out.
// Button.onClick is a real UnityEvent that a test can Invoke. Parts a component's prefab would have
// held (ScrollRect.content, InputField.textComponent) are made as blank children on a placeholder.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public partial class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }
}

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed partial class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public sealed partial class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    // A blank part of a component's absent prefab: on a placeholder object, the child at path carrying
    // a T (both made if missing); on an object the code built itself, null as in Unity.
    static class PrefabPart
    {
        internal static T Get<T>(Component owner, string path) where T : Component =>
            owner.gameObject != null && owner.gameObject.placeholder ? owner.transform.Find(path).GetComponent<T>() : null;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public abstract partial class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract partial class MaskableGraphic : Graphic { }

    public partial class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public TextAnchor alignment { get; set; }
    }

    public partial class Image : MaskableGraphic
    {
        Sprite _overrideSprite;
        float _fillAmount = 1f;

        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get => _overrideSprite != null ? _overrideSprite : sprite; set => _overrideSprite = value; }
        public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }

        // Sizes the RectTransform to the sprite's pixel size.
        public void SetNativeSize()
        {
            var s = overrideSprite;
            if (s == null || rectTransform == null) return;
            rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height);
        }
    }

    public partial class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
    }

    public partial class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public partial class Button : Selectable
    {
        public partial class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public partial class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public partial class InputField : Selectable
    {
        string _text = "";
        Text _textComponent;

        // Shown through textComponent, as on screen.
        public string text
        {
            get => _text;
            set { _text = value ?? ""; if (textComponent != null) textComponent.text = _text; }
        }
        public Text textComponent
        {
            get => _textComponent != null ? _textComponent : _textComponent = PrefabPart.Get<Text>(this, "Text");
            set => _textComponent = value;
        }

        // Gives the field focus; there is no on-screen keyboard here.
        public void ActivateInputField() { }
    }

    public partial class Dropdown : Selectable
    {
        public partial class OptionData
        {
            public string text { get; set; }
        }

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public int value { get; set; }
    }

    // The scroll position is kept as set (0..1 on each axis); nothing moves the content.
    public partial class ScrollRect : UIBehaviour
    {
        RectTransform _content;

        public RectTransform content
        {
            get => _content != null ? _content : _content = PrefabPart.Get<RectTransform>(this, "Viewport/Content");
            set => _content = value;
        }
        public bool horizontal { get; set; } = true;
        public Vector2 velocity { get; set; }
        public Vector2 normalizedPosition { get; set; }
        public float verticalNormalizedPosition
        {
            get => normalizedPosition.y;
            set => normalizedPosition = new Vector2(normalizedPosition.x, value);
        }

        public void StopMovement() => velocity = Vector2.zero;
    }

    public partial class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public float matchWidthOrHeight { get; set; }
    }

    public abstract partial class LayoutGroup : UIBehaviour { }

    public abstract partial class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public partial class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public partial class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public partial class Shadow : UIBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
    }

    public partial class Outline : Shadow { }
}
