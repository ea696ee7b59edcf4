// Plain stand-in for Unity's UnityEngine.UI (not the engine): nothing is drawn; graphics keep
// their text, sprite, colour and fill for scripts and tests to read.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}
	public class Text : Graphic
	{
		public string text = "";
	}
	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}
}
