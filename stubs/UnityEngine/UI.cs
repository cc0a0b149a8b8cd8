// Stand-in for UnityEngine.UI.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color
        {
            get => default;
            set
            {
            }
        }

        public RectTransform rectTransform { get => default; }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public virtual string text
        {
            get => default;
            set
            {
            }
        }

        public Font font
        {
            get => default;
            set
            {
            }
        }

        public int fontSize
        {
            get => default;
            set
            {
            }
        }
    }

    public class Image : MaskableGraphic
    {
    }

    public struct ColorBlock
    {
        public Color normalColor { get => default; }
        public Color disabledColor { get => default; }
    }

    public class Selectable : UIBehaviour
    {
        public ColorBlock colors { get => default; }

        public virtual void Select()
        {
        }

        protected override void OnEnable()
        {
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
        }
    }

    public class Button : Selectable
    {
        public virtual void OnPointerClick(PointerEventData eventData)
        {
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing
        {
            get => default;
            set
            {
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}

namespace UnityEngine
{
}