using UnityEngine;

/// <summary>
/// Shows text in uiText and places a small reading above each "[base:reading]" part. For example,
/// "[寝:ね]てる" shows "寝てる" with "ね" above "寝".
/// </summary>
public class RubyText : MonoBehaviour {
	[SerializeField]
	public GameObject uiText;

	private UnityEngine.UI.Text baseText;
	private float textSize = 14f;
	private float lineSpacing = 1f;

	// Use this for initialization
	void Start () {
		// setText relies on these cached values, so it must not run before Start.
		baseText = uiText.GetComponent<UnityEngine.UI.Text>();
		textSize = baseText.fontSize;
		lineSpacing = baseText.lineSpacing;
	}

	public void setText(string text) {
		// 既存子オブジェクトを削除
		foreach(Transform child in baseText.transform)
		{
			// Destroy is deferred, so the old children are still present until the end of the
			// frame.
			Destroy(child.gameObject);
		}
		
		// 親オブジェクト（ルビテキスト）を生成
		GameObject parentObject = new GameObject("Ruby");
		parentObject.AddComponent<RectTransform>();
		RectTransform parentRectTransform = parentObject.GetComponent<RectTransform>();
		parentRectTransform.anchorMin = new Vector2(0f, 1f);
		parentRectTransform.anchorMax = new Vector2(0f, 1f);
		parentObject.transform.SetParent(uiText.transform);
		// Places the parent at the top-left corner of uiText, assuming a centred pivot. All ruby
		// positions are measured from this corner.
		parentObject.transform.localPosition = new Vector3(-(uiText.GetComponent<RectTransform>().sizeDelta.x/2f), (uiText.GetComponent<RectTransform>().sizeDelta.y/2f), 0f);
		parentObject.transform.localScale = new Vector3(1f, 1f, 1f);

		baseText.text = "";
		string normalText = "";
		int maxLength = 0;
		int line = 0;

		char[] delimiterChars = {'\n'}; //改行で行を分ける
		string[] phaseText = text.Split(delimiterChars);
		for (line = 0; line < phaseText.Length; line++) {
			string lineText = phaseText[line];
			maxLength = 0;
			normalText = "";
			
			char[] delimiterRubys = {'[',']'}; //[]で漢字とルビを分割する
			// "[何:なに]か" splits into "", "何:なに" and "か". Any piece containing ':' is treated as
			// base:reading.
			string[] rubyCheck = lineText.Split(delimiterRubys);
			foreach (string c in rubyCheck) {
				if (c.Contains(":")) {
					string[] splitText = c.Split(':');
					normalText += splitText[0];
				}
				else {
					normalText += c;
				}
				
				// The first pass only measures the shown length of the line. Centred alignment
				// needs this length before any ruby is placed.
				maxLength = normalText.Length;
			}
			
			normalText = "";
			foreach (string c in rubyCheck) {
				if (c.Contains(":")) {
					string[] splitText = c.Split(':');
					// normalText.Length is the column where the base starts, and the line count minus
					// one is the last line.
					createRuby(parentObject, phaseText.Length-1, line, maxLength, normalText.Length, splitText[0], splitText[1]);
					normalText += splitText[0];
				}
				else {
					normalText += c;
				}
			}

			baseText.text += normalText;
			// No newline is added after the last line.
			if (phaseText.Length-1 != line) {
				baseText.text += "\n";
			}
		}
	}
	
	/// <summary>
	/// lineLength is the number of characters in the line and column is the starting column of the
	/// base. Alignments other than these four leave the ruby at the corner.
	/// </summary>
	private void createRuby(GameObject parent, int lastLine, int line, int lineLength, int column, string str, string ruby) {
		//ルビのルビテキストからオブジェクトを生成
		GameObject prefab = (GameObject)Resources.Load("Common/RubyText");
		GameObject rubyObject = Instantiate(prefab);
		rubyObject.transform.SetParent(parent.transform);
		UnityEngine.UI.Text rubyText = rubyObject.GetComponent<UnityEngine.UI.Text>();
		rubyText.fontSize = baseText.fontSize / 2;
		// A two-character reading over two or more base characters is spread out, so "AB" becomes
		// "A B".
		if (ruby.Length == 2 && str.Length >= ruby.Length) {
			ruby = ruby.Substring(0,1) + " " + ruby.Substring(1,1);
		}
		rubyText.text = ruby;
		rubyText.color = baseText.color;
		
		//ルビ生成位置
		float posx = column + str.Length / 2f;
		float rubyX = 0f;
		float size = textSize / 1f;
		if (baseText.alignment == TextAnchor.UpperLeft || baseText.alignment == TextAnchor.MiddleLeft) {
			rubyX = posx *  size;
		}
		else if (baseText.alignment == TextAnchor.UpperCenter || baseText.alignment == TextAnchor.MiddleCenter) {
			float xx = uiText.GetComponent<RectTransform>().sizeDelta.x;
			// lineLength/2 is integer division, so odd lengths subtract another half glyph. For width
			// 300, size 20 and 5 characters: 150 - 40 - 10 = 100.
			rubyX = (xx/2f) - (size * (lineLength/2));
			if (lineLength % 2  == 1) {
				rubyX -= (size / 2f);
			}
			rubyX += posx *  size;
		}
		
		float rubyY = 0f;
		if (baseText.alignment == TextAnchor.UpperLeft || baseText.alignment == TextAnchor.UpperCenter) {
			// Each line is 1.5 × textSize × lineSpacing lower. For textSize 20, lineSpacing 1 and
			// line 1: -30 + 2 = -28.
			rubyY = (-line * (textSize+(textSize/2f)) * lineSpacing + textSize/10f);
		}
		else if (baseText.alignment == TextAnchor.MiddleLeft || baseText.alignment == TextAnchor.MiddleCenter) {
			float yy = uiText.GetComponent<RectTransform>().sizeDelta.y;
			float s = (textSize+(textSize/2f)) * lineSpacing;
			rubyY = (yy/2f) * (-1);
			// The parity of the last line index decides where the middle line sits.
			if (lastLine % 2 == 0) {
				rubyY += (s/2);
			}
			else {
				rubyY += s;
			}
			
			if (lastLine/2 > line) {
				rubyY += (((lastLine/2)-line)*s);
			}
			else if (lastLine/2 < line) {
				rubyY -= ((line-(lastLine/2))*s);
			}
		}
		
		rubyObject.transform.localScale = new Vector3(1f, 1f, 1f);
		rubyObject.transform.localPosition = new Vector3(rubyX, rubyY, 0f);
	}
}
