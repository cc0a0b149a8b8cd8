// Stand-in for UnityEngine.UI.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;

		// UI objects are created with a RectTransform in place of the Transform.
		public RectTransform rectTransform => transform as RectTransform;
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
	}

	public class Image : MaskableGraphic
	{
	}

	public struct ColorBlock
	{
		public Color normalColor { get; set; }
		public Color disabledColor { get; set; }

		public static ColorBlock defaultColorBlock => new ColorBlock
		{
			normalColor = Color.white,
			disabledColor = new Color(200 / 255f, 200 / 255f, 200 / 255f, 128 / 255f)
		};
	}

	public class Selectable : UIBehaviour
	{
		public ColorBlock colors { get; } = ColorBlock.defaultColorBlock;
		/// <summary>
		/// In this stub interactable is read-only and stays true, while Unity's can be set. As a
		/// result, OnPointerDown here selects the object whenever an EventSystem exists.
		/// </summary>
		public bool interactable { get; } = true;

		// Asks the current EventSystem to select this object.
		public virtual void Select()
		{
			EventSystem es = EventSystem.current;
			if (es != null && !es.alreadySelecting)
			{
				es.SetSelectedGameObject(gameObject);
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
		}

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
		}

		// A press selects the object, as the engine does.
		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (interactable && EventSystem.current != null)
			{
				EventSystem.current.SetSelectedGameObject(gameObject);
			}
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
		}

		public virtual void OnSelect(BaseEventData eventData)
		{
		}

		public virtual void OnDeselect(BaseEventData eventData)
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
		public float spacing { get; set; }
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}
}
