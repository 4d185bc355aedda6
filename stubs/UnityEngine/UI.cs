/*
 * Stand-in for the Unity engine: the UI Text and Image components (UnityEngine.UI), keeping state
 * only, as nothing is drawn.
 */
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize = 14;
	}

	public class Image : Behaviour
	{
		public float fillAmount = 1f;
		public Sprite sprite;
	}
}
