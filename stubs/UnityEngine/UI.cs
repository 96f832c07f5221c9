// Stand-in for the Unity engine: the UI image and the pointer events that the scripts use.
namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public float fillAmount { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}
}
