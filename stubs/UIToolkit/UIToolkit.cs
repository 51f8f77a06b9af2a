// Replacement for the UIToolkit sprite library: sprites kept by a toolkit component, taps, state
// buttons, a slider, text instances and alpha animations run by the frame loop. Nothing is drawn:
// each sprite holds the image or text it shows and its alpha, for the host to read and tap.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIToolkit : MonoBehaviour
{
	public readonly List<UISprite> sprites = new List<UISprite>();

	void Update()
	{
		foreach (UISprite s in sprites.ToArray())
			if (s.animation != null) s.animation.Advance(Time.deltaTime);
	}

	// The newest sprite showing that image, or null.
	public UISprite Find(string image)
	{
		return sprites.LastOrDefault(s => s.image == image);
	}

	// Taps the newest enabled sprite showing that image; false when none takes the tap. Like its
	// Update, a toolkit on an inactive object takes no touches.
	public bool Tap(string image)
	{
		if (!gameObject.activeInHierarchy) return false;
		UITouchableSprite s = sprites.OfType<UITouchableSprite>().LastOrDefault(b => b.image == image && !b.disabled);
		if (s == null) return false;
		s.Touched();
		return true;
	}
}

public struct UIEdgeOffsets
{
	public int top, left, bottom, right;
	public UIEdgeOffsets(int offset) : this(offset, offset, offset, offset) { }
	public UIEdgeOffsets(int top, int left, int bottom, int right) { this.top = top; this.left = left; this.bottom = bottom; this.right = right; }
}

public static class Easing
{
	public static class Linear
	{
		public static float easeIn(float t) { return t; }
		public static float easeOut(float t) { return t; }
	}
}

public class UIAnimation
{
	readonly UISprite sprite;
	readonly float from, to, duration;
	readonly Func<float, float> ease;
	float elapsed;
	public bool done { get; internal set; }

	internal UIAnimation(UISprite sprite, float duration, float from, float to, Func<float, float> ease)
	{
		this.sprite = sprite;
		this.duration = duration;
		this.from = from;
		this.to = to;
		this.ease = ease;
		Advance(0);
	}

	internal void Advance(float dt)
	{
		elapsed += dt;
		float t = duration <= 0 ? 1 : Mathf.Clamp(elapsed / duration, 0, 1);
		sprite.alpha = from + (to - from) * ease(t);
		if (t >= 1) { done = true; if (sprite.animation == this) sprite.animation = null; }
	}

	// What a coroutine yields to wait for the end of the animation.
	public IEnumerator chain()
	{
		while (!done) yield return null;
	}
}

public class UISprite
{
	protected readonly UIToolkit toolkit;
	internal UIAnimation animation;
	public string image;
	public float alpha = 1f;
	public Vector3 scale = Vector3.one;
	public string position = "";

	protected UISprite(UIToolkit toolkit, string image)
	{
		this.toolkit = toolkit;
		this.image = image;
		toolkit.sprites.Add(this);
	}

	// Takes the sprite off its toolkit.
	public void destroy() { toolkit.sprites.Remove(this); }

	public void positionFromTop(float top, float left) { position = "top " + top + ", " + left; }
	public void positionFromTopLeft(float top, float left) { position = "top left " + top + ", " + left; }
	public void positionFromTopRight(float top, float right) { position = "top right " + top + ", " + right; }
	public void positionFromBottomLeft(float bottom, float left) { position = "bottom left " + bottom + ", " + left; }
	public void positionFromBottomRight(float bottom, float right) { position = "bottom right " + bottom + ", " + right; }

	public UIAnimation alphaTo(float duration, float target, Func<float, float> ease) { return alphaFromTo(duration, alpha, target, ease); }
	public UIAnimation alphaFromTo(float duration, float start, float target, Func<float, float> ease)
	{
		if (animation != null) animation.done = true;
		animation = null;
		UIAnimation made = new UIAnimation(this, duration, start, target, ease);
		if (!made.done) animation = made;
		return made;
	}
}

public class UITouchableSprite : UISprite
{
	public bool disabled;
	public UIEdgeOffsets highlightedTouchOffsets;
	protected UITouchableSprite(UIToolkit toolkit, string image) : base(toolkit, image) { }
	internal virtual void Touched() { }
}

public class UIButton : UITouchableSprite
{
	public event Action<UIButton> onTouchUpInside;

	protected UIButton(UIToolkit toolkit, string up) : base(toolkit, up) { }

	public static UIButton create(UIToolkit toolkit, string up, string down, int x, int y)
	{
		return new UIButton(toolkit, up);
	}

	internal override void Touched()
	{
		if (onTouchUpInside != null) onTouchUpInside(this);
	}
}

// A tap moves it to its next state and image, then raises onTouchUpInside.
public class UIStateButton : UIButton
{
	readonly string[] ups;
	int state;

	UIStateButton(UIToolkit toolkit, string[] ups) : base(toolkit, ups[0]) { this.ups = ups; }

	public static UIStateButton create(UIToolkit toolkit, string[] ups, string[] downs, int x, int y)
	{
		return new UIStateButton(toolkit, ups);
	}

	internal override void Touched()
	{
		state = (state + 1) % ups.Length;
		image = ups[state];
		base.Touched();
	}
}

public enum UISliderLayout { Horizontal, Vertical }

public class UISlider : UITouchableSprite
{
	float sliderValue;
	public event Action<UISlider, float> onChange;

	UISlider(UIToolkit toolkit, string knob) : base(toolkit, knob) { }

	public static UISlider create(UIToolkit toolkit, string knob, string track, int x, int y, UISliderLayout layout, int knobOffset, bool knobInFront)
	{
		return new UISlider(toolkit, knob);
	}

	// Where the knob sits, 0 to 1; a change is reported through onChange.
	public float value
	{
		get { return sliderValue; }
		set
		{
			sliderValue = Mathf.Clamp(value, 0, 1);
			if (onChange != null) onChange(this, sliderValue);
		}
	}
}

public class UIText
{
	readonly UIToolkit toolkit;
	public UIText(UIToolkit toolkit, string fontName, string textureName) { this.toolkit = toolkit; }

	public UITextInstance addTextInstance(string text, float x, float y)
	{
		return new UITextInstance(toolkit, text);
	}
}

public class UITextInstance : UISprite
{
	public string text;
	public Color color = Color.white;
	internal UITextInstance(UIToolkit toolkit, string text) : base(toolkit, null) { this.text = text; }
	public void setColorForAllLetters(Color color) { this.color = color; }
}
