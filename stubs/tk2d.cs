// Stand-in for 2D Toolkit (the tk2d... types), the game's sprite, text and UI library: components
// that hold their values and raise their events. There is no art here: a sprite is only its name,
// and bounds come plainly from a text's length and a sprite's scale.
using System;
using UnityEngine;

/// <summary>
/// The platform of the loaded art ("1x", "2x", "4x").
/// </summary>
public static class tk2dSystem
{
	public static string CurrentPlatform { get; set; } = "1x";
}

/// <summary>
/// A sprite: its colour and the name of its image.
/// </summary>
public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = new Color(1, 1, 1, 1);
	[SerializeField]
	private string _spriteName;

	/// <summary>
	/// The name of the image last set.
	/// </summary>
	public string spriteName
	{
		get
		{
			return this._spriteName;
		}
	}

	public void SetSprite(string spriteName)
	{
		// Any name is stored here without a lookup. 2D Toolkit looks the name up in the sprite
		// collection and does not switch to a name it cannot find.
		this._spriteName = spriteName;
	}

	/// <summary>
	/// A blank image of one unit square, scaled by the object's scale.
	/// </summary>
	public Bounds GetBounds()
	{
		return new Bounds(this.transform.localScale);
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}

/// <summary>
/// A text: its string, colour and scale.
/// </summary>
public class tk2dTextMesh : MonoBehaviour
{
	/// <summary>
	/// Width of a character and height of a line at scale one, in world units.
	/// </summary>
	const float CharWidth = 50f;
	const float LineHeight = 80f;

	public string text = "";
	public Color color = new Color(1, 1, 1, 1);
	public Vector3 scale = Vector3.one;

	/// <summary>
	/// The sheet of the text's key in the game's strings.
	/// </summary>
	public string textKeySheet;

	/// <summary>
	/// Builds the mesh of the changes: nothing to build here, where there is no mesh.
	/// </summary>
	public void Commit()
	{
	}

	/// <summary>
	/// The longest line's characters times CharWidth wide, the lines times LineHeight high, scaled.
	/// </summary>
	public Bounds GetEstimatedMeshBoundsForString(string str)
	{
		string[] lines = (str ?? "").Split('\n');
		int longest = 0;
		foreach (string line in lines)
		{
			longest = Math.Max(longest, line.Length);
		}
		return new Bounds(new Vector3(longest * CharWidth * this.scale.x, lines.Length * LineHeight * this.scale.y, 0));
	}
}

/// <summary>
/// A touchable item: its events are raised by SimulateClick, SimulateHoverOver and SimulateHoverOut,
/// as a touch would. A click (a touch and its release) also sends SendMessageOnDownMethodName, then
/// SendMessageOnUpMethodName and SendMessageOnClickMethodName, to sendMessageTarget, as the scene
/// wires items to their handlers.
/// </summary>
public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnUpMethodName = "";
	public string SendMessageOnClickMethodName = "";

	public event Action<tk2dUIItem> OnClickUIItem;
	public event Action<tk2dUIItem> OnHoverOverUIItem;
	public event Action<tk2dUIItem> OnHoverOutUIItem;

	public void SimulateClick()
	{
		this.Send(this.SendMessageOnDownMethodName);
		this.Send(this.SendMessageOnUpMethodName);
		if (this.OnClickUIItem != null)
		{
			this.OnClickUIItem(this);
		}
		this.Send(this.SendMessageOnClickMethodName);
	}

	public void SimulateHoverOver()
	{
		if (this.OnHoverOverUIItem != null)
		{
			this.OnHoverOverUIItem(this);
		}
	}

	public void SimulateHoverOut()
	{
		if (this.OnHoverOutUIItem != null)
		{
			this.OnHoverOutUIItem(this);
		}
	}

	private void Send(string methodName)
	{
		if (this.sendMessageTarget != null && methodName != "")
		{
			this.sendMessageTarget.SendMessage(methodName);
		}
	}
}

/// <summary>
/// A scrolled area: Value is the scroll share, 0 (top) to 1 (bottom).
/// </summary>
public class tk2dUIScrollableArea : MonoBehaviour
{
	[SerializeField]
	private float _value;

	public float Value
	{
		get
		{
			return this._value;
		}
		set
		{
			this._value = Math.Clamp(value, 0f, 1f);
		}
	}
}

/// <summary>
/// A scroll bar: Value is the thumb's share, 0 to 1.
/// </summary>
public class tk2dUIScrollbar : MonoBehaviour
{
	[SerializeField]
	private float _value;

	public float Value
	{
		get
		{
			return this._value;
		}
		set
		{
			this._value = Math.Clamp(value, 0f, 1f);
		}
	}
}

/// <summary>
/// An edit box: its text and the hint shown while it is empty.
/// </summary>
public class tk2dUITextInput : MonoBehaviour
{
	public string Text = "";
	public string emptyDisplayText = "";
}

/// <summary>
/// An on/off switch: a click on its item flips it and sends SendMessageOnToggleMethodName to
/// sendMessageTarget.
/// </summary>
public class tk2dUIToggleControl : MonoBehaviour
{
	public bool IsOn;
	public tk2dUIItem uiItem;
	public GameObject sendMessageTarget;
	public string SendMessageOnToggleMethodName = "";

	private void Awake()
	{
		if (this.uiItem != null)
		{
			this.uiItem.OnClickUIItem += this.Toggle;
		}
	}

	private void Toggle(tk2dUIItem item)
	{
		this.IsOn = !this.IsOn;
		if (this.sendMessageTarget != null && this.SendMessageOnToggleMethodName != "")
		{
			this.sendMessageTarget.SendMessage(this.SendMessageOnToggleMethodName);
		}
	}
}
