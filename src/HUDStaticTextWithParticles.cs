using UnityEngine;

/// <summary>
/// {"HUDText with particles"}
/// </summary>

public class HUDStaticTextWithParticles : HUDStaticText
{
	public ParticleSystem pSystem;
	public int emission;
	
	/// <summary>
	/// Manually set the value in text.
	/// </summary>

    public override void SetValue(object val)
	{
		base.SetValue(val);
		// The particle burst restarts on every value change, after the base text update.
		pSystem.Play();
	}
	
	/// <summary>
	/// Apply the specified style.
	/// </summary>

	public override void Stylize (HUDStyle style)
	{
		base.Stylize(style);
		
		// Assigns only on change, so an unchanged style leaves the emission rate untouched.
		if (pSystem.emissionRate != style.emission) {
			pSystem.emissionRate = style.emission;
		}
	}
		
	protected override void Reset()
	{
		base.Reset();
	}
}
