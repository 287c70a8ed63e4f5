// Stands in for the Unity engine: UI components (UnityEngine.UI, EventSystems, Canvas): they keep what is set.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public Camera worldCamera { get; set; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool blocksRaycasts { get; set; } = true;
		public bool interactable { get; set; } = true;
	}

	public class CanvasRenderer : Component
	{
		public void SetAlpha(float alpha) { }
	}

	public enum TextAnchor { UpperCenter, MiddleCenter, LowerCenter }

	public static class RectTransformUtility
	{
		/// <summary>
		/// The camera is ignored and the world x and y come back unchanged; Unity projects the
		/// point through a given camera.
		/// </summary>
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return new Vector2(worldPoint.x, worldPoint.y); }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		public int pixelDragThreshold { get; set; } = 10;
		/// <summary>
		/// Always false here, so no pointer is ever over the UI.
		/// </summary>
		public bool IsPointerOverGameObject(int pointerId) { return false; }
		void OnEnable() { current = this; }
		void OnDisable() { if (current == this) current = null; }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public Material material { get; } = new Material();	// as in Unity, a graphic without its own material has the default one
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
		public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); } }
		/// <summary>
		/// Does nothing here; Unity fades the canvas renderer's alpha over the duration.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
	}

	public class Text : Graphic
	{
		string strText = "";
		public string text { get { return strText; } set { strText = value ?? ""; } }
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public float lineSpacing { get; set; } = 1f;
		public TextAnchor alignment { get; set; }
		// No glyphs here: a line is taken as half a font size per character wide and one font size high.
		public float preferredWidth
		{
			get
			{
				int nMax = 0;
				foreach (string s in strText.Split('\n')) nMax = Math.Max(nMax, s.Length);
				return nMax * fontSize * 0.5f;
			}
		}
		public float preferredHeight { get { return strText.Split('\n').Length * fontSize * lineSpacing; } }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable { }

	public class Toggle : Selectable
	{
		public bool isOn { get; set; } = true;
	}

	public class Slider : Selectable
	{
		public float value { get; set; }
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content, viewport;
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public float horizontalNormalizedPosition { get; set; }
		public float verticalNormalizedPosition { get; set; }
	}

	public class GraphicRaycaster : UIBehaviour { }

	public class CanvasScaler : UIBehaviour
	{
		public float matchWidthOrHeight { get; set; }
	}

	public class GridLayoutGroup : UIBehaviour
	{
		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
		public Vector2 spacing { get; set; }
	}
}
