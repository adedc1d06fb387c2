// Stand-in for Unity's UI (not Unity's code): texts and images only keep what they are given.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.black;
		public float alpha = 1f;
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { this.alpha = alpha; }
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
		public int fontSize = 14;
		public float lineSpacing = 1f;
		public TextAnchor alignment = TextAnchor.UpperLeft;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}
}
