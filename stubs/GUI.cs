// Stand-in for the GUI library (dfGUI): controls that signal a change of visibility to the
// components on their object, labels, buttons, a tween, and the event argument types.
using UnityEngine;

public class dfControl : MonoBehaviour
{
	bool isVisible = true;

	public bool IsVisible
	{
		get { return isVisible; }
		set
		{
			if (value != isVisible)
			{
				isVisible = value;
				gameObject.SendMessage("OnIsVisibleChanged", this, value);
			}
		}
	}
}

public class dfPanel : dfControl
{
}

public class dfLabel : dfControl
{
	public string Text;
}

public class dfButton : dfControl
{
	public string BackgroundSprite;
}

public class dfTweenVector2 : MonoBehaviour
{
	public bool IsPlaying;

	public void Play()
	{
		IsPlaying = true;
	}
}

public class dfTouchEventArgs
{
}

public class dfDragEventArgs
{
}

public class dfFocusEventArgs
{
}
