// Stand-in for the NGUI widget kit: the widgets, tweens, inputs and delegates that the game's
// scripts use. A tween goes straight to its end: forward is shown, reverse hidden.
using System.Collections.Generic;
using UnityEngine;
using AnimationOrTween;

public class UIRoot : MonoBehaviour {
	public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
}

public class UIWidget : MonoBehaviour {
	public struct AnchorPoint {
		public Transform target;
		public float relative;
		public int absolute;

		public void Set(Transform target, float relative, float absolute) {
			this.target = target;
			this.relative = relative;
			this.absolute = (int)absolute;
		}
	}

	public Color color = Color.white;
	public int height = 20;
	public AnchorPoint leftAnchor, rightAnchor, topAnchor;
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
}

public class UITexture : UIWidget {
}

public class UIPanel : MonoBehaviour {
	public Vector2 clipOffset;
}

public class UIScrollView : MonoBehaviour {
	/// <summary>
	/// This stub only moves the transform. NGUI's MoveRelative also shifts the panel's clipOffset
	/// by the opposite amount and updates the scroll bars.
	/// </summary>
	public void MoveRelative(Vector3 relative) {
		transform.localPosition = transform.localPosition + relative;
	}
}

public class UIInput : MonoBehaviour {
	public UILabel label;
	string mValue = "";

	// The label shows the value.
	public string value {
		get { return mValue; }
		set {
			mValue = value;
			if (label != null) {
				label.text = value;
			}
		}
	}
}

public class EventDelegate {
	MonoBehaviour target;
	string methodName;

	public EventDelegate(MonoBehaviour target, string methodName) {
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute() {
		Engine.call(target, methodName);
	}
}

public class UIButton : MonoBehaviour {
	public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UITweener : MonoBehaviour {
	public Direction direction = Direction.Reverse;

	public void Play(bool forward) {
		direction = forward ? Direction.Forward : Direction.Reverse;
	}

	public void PlayForward() {
		Play(true);
	}

	public void PlayReverse() {
		Play(false);
	}

	public void Toggle() {
		Play(direction != Direction.Forward);
	}
}

public class TweenAlpha : UITweener {
}

public class TweenScale : UITweener {
}

public class TweenColor : UITweener {
}
