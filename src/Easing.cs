using UnityEngine;

/// <summary>
/// Easing curves for the TransformExtensions and CoroutineExtensions routines. Each one maps 0 to 0
/// and 1 to 1.
/// </summary>
public static class Easing
{
	public static float Linear(float t)
	{
		return t;
	}
	
	public static class Exponential
	{
		/// <summary>
		/// Starts slowly and speeds up; 0 is returned exactly at 0.
		/// </summary>
		public static float easeIn(float t)
		{
			return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
		}
		
		/// <summary>
		/// Starts fast and slows down; 1 is returned exactly at 1.
		/// </summary>
		public static float easeOut(float t)
		{
			return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		}
	}
	
	public static class Bounce
	{
		/// <summary>
		/// Overshoots into three shrinking bounces before settling at 1.
		/// </summary>
		public static float easeOut(float t)
		{
			if(t < 1f / 2.75f)
			{
				return 7.5625f * t * t;
			}
			else if(t < 2f / 2.75f)
			{
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			}
			else if(t < 2.5f / 2.75f)
			{
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
