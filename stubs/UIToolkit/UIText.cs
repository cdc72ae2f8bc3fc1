// Stand-in for the UIToolkit library: UIText (a bitmap font, its size the digits in its name,
// e.g. DroidSans24 is 24 pixels), the UITextInstance texts it makes, and the alignment enums.
// A text is (longest line × size × 0.5 × scale) wide and (lines × size × scale) high.
using UnityEngine;

public enum UITextAlignMode { Left, Center, Right }

public enum UITextVerticalAlignMode { Top, Middle, Bottom }

public class UIText
{
	internal readonly int fontSize;

	public UIText(string fontName, string textureName)
	{
		string digits = string.Empty;
		foreach (char c in fontName ?? string.Empty)
			if (char.IsDigit(c))
				digits += c;
		fontSize = digits.Length > 0 ? int.Parse(digits) : 16;
	}

	public UITextInstance addTextInstance(string text, float xPos, float yPos)
	{
		return addTextInstance(text, xPos, yPos, 1f, 1);
	}

	public UITextInstance addTextInstance(string text, float xPos, float yPos, float scale, int depth)
	{
		return addTextInstance(text, xPos, yPos, scale, depth, Color.white, UITextAlignMode.Left, UITextVerticalAlignMode.Top);
	}

	// x and y are pixels from the left and from the top.
	public UITextInstance addTextInstance(string text, float xPos, float yPos, float scale, int depth, Color color, UITextAlignMode alignMode, UITextVerticalAlignMode verticalAlignMode)
	{
		UITextInstance instance = new UITextInstance(UIToolkit.instance, this, text, new Vector3(xPos, -yPos, depth));
		instance.scale = new Vector3(scale, scale, 1f);
		instance.alignMode = alignMode;
		return instance;
	}
}

public class UITextInstance : UIObject
{
	readonly UIText font;
	string _text;

	public UITextAlignMode alignMode;

	internal UITextInstance(UIToolkit manager, UIText font, string text, Vector3 position)
		: base(manager, position)
	{
		this.font = font;
		this.text = text;
	}

	public string text
	{
		get { return _text; }
		set { _text = value ?? string.Empty; }
	}

	public override float width
	{
		get
		{
			int longest = 0;
			foreach (string line in _text.Split('\n'))
				if (line.Length > longest)
					longest = line.Length;
			return longest * font.fontSize * 0.5f * scale.x;
		}
	}

	public override float height
	{
		get { return _text.Split('\n').Length * font.fontSize * scale.y; }
	}
}
