// Stand-in for the NGUI UI plug-in: widgets that hold their values, recursive activation, tweens
// that run their time, and the button components that the scenes use to wire clicks to handlers.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
	public void MakePixelPerfect() { }
}

public class UIFilledSprite : UISprite
{
	public float fillAmount = 1;
}

// A disabled button takes no clicks.
public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

public class UIImageButton : MonoBehaviour { }

public class UIPanel : MonoBehaviour { }

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { go.SetActiveRecursively(state); }
	public static bool GetActive(GameObject go) { return go && go.activeInHierarchy; }
}

public class UITweener : MonoBehaviour
{
	public float duration = 1;
	public float factor;

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		tween.duration = duration;
		tween.factor = 0;
		tween.enabled = true;
		return tween;
	}

	void Update()
	{
		factor = duration > 0 ? System.Math.Min(1, factor + Time.deltaTime / duration) : 1;
		if(factor >= 1)
			enabled = false;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
}

// On a click, sends functionName to the target (this object when none is set).
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick() { (target ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver); }
}

// On a click, shows or hides the target.
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick() { NGUITools.SetActive(target, state); }
}
