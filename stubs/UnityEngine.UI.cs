// Stand-in for Unity's UI module: the text, fill and button that the game's scripts use, with no
// rendering.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public float fillAmount = 1f;
	}

	public class Button : Component
	{
	}
}
