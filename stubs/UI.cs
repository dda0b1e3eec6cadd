// Stand-in for Unity's UI (UnityEngine.UI): a Text holds a string and an Image a sprite; the host prints both.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		public Sprite sprite;
	}
}
