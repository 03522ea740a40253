// Stand-in for the interface toolkit (not the toolkit itself): the widgets, checkbox, slider and
// tweens that the scripts of src/ drive, doing their real work on colours, values and transforms.
// Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	/// <summary>The colour's alpha.</summary>
	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UISprite : UIWidget { }

public class UILabel : UIWidget
{
	public string text;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIRoot : MonoBehaviour
{
	public int activeHeight = 720;
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}

public class UICheckbox : MonoBehaviour
{
	private bool mChecked;

	/// <summary>A change sends OnActivate(bool) to the checkbox's object.</summary>
	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (value == mChecked)
				return;
			mChecked = value;
			gameObject.SendMessage("OnActivate", value, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	private float mValue = 1f;

	/// <summary>A change sends OnSliderChange(float) to the event receiver.</summary>
	public float sliderValue
	{
		get { return mValue; }
		set
		{
			if (value == mValue)
				return;
			mValue = value;
			if (eventReceiver != null)
				eventReceiver.SendMessage("OnSliderChange", value, SendMessageOptions.DontRequireReceiver);
		}
	}
}

/// <summary>Runs from 0 to 1 (forward) or back over duration seconds, then disables itself.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	private float mFactor;
	private bool mForward = true;

	public void Play(bool forward)
	{
		mForward = forward;
		enabled = true;
	}

	void Update()
	{
		mFactor += (mForward ? 1f : -1f) * Time.deltaTime / duration;
		mFactor = mFactor < 0f ? 0f : mFactor > 1f ? 1f : mFactor;
		Sample(mFactor);
		if (mFactor == (mForward ? 1f : 0f))
			enabled = false;
	}

	protected abstract void Sample(float factor);
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	protected override void Sample(float factor)
	{
		GetComponent<UIWidget>().alpha = from + (to - from) * factor;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void Sample(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}
