// UI kit stand-in (NGUI 2.x): the widgets, button, camera and root that src/ uses, in the global
// namespace as the files use them. Nothing is drawn; widgets hold what is set on them.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;
	public float alpha { get { return color.a; } set { color.a = value; } }
	public void MakePixelPerfect() { }
}

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { None, Uncolored, Colored }

	/// <summary>Printed size in character cells: the longest line, and the number of lines.</summary>
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle style)
	{
		string[] lines = (encoding ? UILabel.strip_markup(text) : text).Split('\n');
		int longest = 0;
		foreach (string line in lines)
			longest = Mathf.Max(longest, line.Length);
		return new Vector2(longest, lines.Length);
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public UIFont font;
	public Color effectColor = Color.black;

	/// <summary>The text as printed: the kit's [rrggbb] and [-] colour markup taken out.</summary>
	public string processedText { get { return strip_markup(text); } }

	internal static string strip_markup(string s)
	{
		if (s == null)
			return "";
		StringBuilder b = new StringBuilder();
		for (int i = 0; i < s.Length; i++)
		{
			if (s[i] == '[')
			{
				if (i + 2 < s.Length && s[i + 1] == '-' && s[i + 2] == ']') { i += 2; continue; }
				if (i + 7 < s.Length && s[i + 7] == ']' && is_hex(s.Substring(i + 1, 6))) { i += 7; continue; }
			}
			b.Append(s[i]);
		}
		return b.ToString();
	}

	static bool is_hex(string s)
	{
		foreach (char c in s)
			if (!System.Uri.IsHexDigit(c))
				return false;
		return true;
	}
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UIFilledSprite : UISprite
{
	public float fillAmount = 1;
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled
	{
		get { Collider c = collider; return enabled && (c == null || c.enabled); }
		set { Collider c = collider; if (c) c.enabled = value; enabled = value; }
	}
}

public class UIRoot : MonoBehaviour { }

/// <summary>Delivers touches to the pressed object as the kit does: OnPress(true), OnPress(false),
/// then OnClick, by the engine's SendMessage. The host presses through it.</summary>
public class UICamera : MonoBehaviour
{
	static bool reachable(GameObject target)
	{
		Collider c = target.collider;
		return target.active && (c == null || c.enabled);
	}

	public static void press(GameObject target)
	{
		if (reachable(target))
			target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
	}

	public static void release(GameObject target)
	{
		if (!target.active)
			return;
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		if (reachable(target))
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>A whole tap: press, release and click in one frame.</summary>
	public static void click(GameObject target)
	{
		press(target);
		release(target);
	}
}

public static class NGUITools
{
	/// <summary>The object's path of names from its root.</summary>
	public static string GetHierarchy(GameObject obj)
	{
		List<string> names = new List<string>();
		for (Transform t = obj.transform; t != null; t = t.parent)
			names.Insert(0, t.name);
		return string.Join("/", names);
	}
}
