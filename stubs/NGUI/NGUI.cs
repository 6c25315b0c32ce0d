// Stand-in for the NGUI widgets and tools the scripts use: plain widget state; a slider tells its receiver when its value changes.
using UnityEngine;

public class UIWidget : MonoBehaviour { }

public class UILabel : UIWidget
{
	public string text = "";
	public Color color = new Color(1, 1, 1);
}

public class UISprite : UIWidget { public string spriteName = ""; }
public class UISlicedSprite : UISprite { }
public class UITexture : UIWidget { public Texture mainTexture; }
public class UIButton : MonoBehaviour { public bool isEnabled = true; }
public class UIScrollBar : MonoBehaviour { public float scrollValue; }
public class UIInput : MonoBehaviour { public string text = ""; }

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, BottomRight }
	public Side side;
	public Vector2 relativeOffset;
}

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	float value;

	/// <summary>Setting a new value sends it to the receiver's named method.</summary>
	public float sliderValue
	{
		get { return value; }
		set
		{
			if (this.value == value) return;
			this.value = value;
			if (eventReceiver != null) eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public static class NGUITools
{
	/// <summary>Showing turns on the object and all its children; hiding turns off the object.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (state) go.SetActiveRecursively(true);
		else go.SetActive(false);
	}
}
