using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Routines to pass to StartCoroutine. The fades run on Time.time, so they pause with
/// Time.timeScale 0, and they set the exact target alpha at the end before the callback runs.
/// </summary>
public static class CoroutineExtensions
{
	/// <summary>
	/// Calls action once after the given seconds of scaled time. The GameObject is only the
	/// extension target; the routine stops with whichever behaviour started it.
	/// </summary>
	public static IEnumerator DoAfter(this GameObject gameObject, float seconds, Action action)
	{
		yield return new WaitForSeconds(seconds);
		
		if(action != null)
			action();
	}
	
	public static IEnumerator FadeIn(this UIPanel panel, float duration, Func<float, float> ease, Action onComplete)
	{
		return Fade(() => panel.alpha, (a) => { panel.alpha = a; }, 1f, duration, ease, onComplete);
	}
	
	public static IEnumerator FadeOut(this UIPanel panel, float duration, Func<float, float> ease, Action onComplete)
	{
		return Fade(() => panel.alpha, (a) => { panel.alpha = a; }, 0f, duration, ease, onComplete);
	}
	
	public static IEnumerator FadeOut(this UILabel label, float duration, Func<float, float> ease, Action onComplete = null)
	{
		return Fade(() => label.alpha, (a) => { label.alpha = a; }, 0f, duration, ease, onComplete);
	}
	
	/// <summary>
	/// Only the colour's alpha changes; r, g and b are read again each frame and kept.
	/// </summary>
	public static IEnumerator FadeOut(this SpriteRenderer spriteRenderer, float duration, Func<float, float> ease, Action onComplete)
	{
		return Fade(() => spriteRenderer.color.a, (a) => {
			Color c = spriteRenderer.color;
			c.a = a;
			spriteRenderer.color = c;
		}, 0f, duration, ease, onComplete);
	}
	
	public static IEnumerator FadeTo(this UISprite sprite, float to, float duration, Func<float, float> ease, Action onComplete)
	{
		return Fade(() => sprite.alpha, (a) => { sprite.alpha = a; }, to, duration, ease, onComplete);
	}
	
	/// <summary>
	/// The starting alpha is read when the routine first runs. A duration of 0 or less sets the
	/// target at once.
	/// </summary>
	private static IEnumerator Fade(Func<float> getAlpha, Action<float> setAlpha, float to, float duration, Func<float, float> ease, Action onComplete)
	{
		float from = getAlpha();
		float startTime = Time.time;
		float endTime = startTime + duration;
		
		while(Time.time < endTime)
		{
			var easePosition = Mathf.Clamp01((Time.time - startTime) / duration);
			setAlpha(Mathf.Lerp(from, to, ease(easePosition)));
			yield return null;
		}
		setAlpha(to);
		
		if(onComplete != null)
			onComplete();
	}
}
