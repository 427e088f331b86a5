/*
 * Holds one reel's stopping settings for a spin, copied from SlotGame.CurrentSpinMode when the
 * object is built. The bounce settings come in two pairs, normal and stop-button. The byStopButton
 * setter copies one pair into the public bounceDuration and bounceImpositionPxl.
 */
using UnityEngine;

public class ReelStopScenario {
	public float spinStopDeceleration = 0.1f;
	public float spinStopDelay = 0.0f;
	public float spinDecelerationRatio = 0.1f;
	public float bounceDuration = 0.2f;
	public float bounceImpositionPxl = 40.0f;
	
	public float addTimeRotation = 0.0f;
	public float reelSpeed = 0.0f;
	
	public int[] activateSymbols = new int[0];
	
	bool m_byStopButton = false;
	float bounceNormDuration = 0.2f;
	float bounceNormImpositionPxl = 40.0f;
	
	float bounceStopDuration = 0.2f;
	float bounceStopImpositionPxl = 40.0f;


	public bool anticipationActive = false;
	public bool stopReel = true;
	public bool canUseStopSingleSound = true;


	/// <summary>
	/// Each assignment copies one bounce pair into the public fields. true takes the stop-button
	/// values and false takes the normal ones, so setting false again brings the normal bounce
	/// back.
	/// </summary>
	public bool byStopButton
	{
		get{return m_byStopButton;}
		set
		{
			m_byStopButton = value;
			bounceDuration      = value ? bounceStopDuration    : bounceNormDuration;
			bounceImpositionPxl = value ? bounceStopImpositionPxl : bounceNormImpositionPxl;
		}
	}

	public ReelStopScenario(int reel_id)
	{
		bounceNormDuration = SlotGame.CurrentSpinMode.bounceDuration;
		bounceNormImpositionPxl = SlotGame.CurrentSpinMode.bounceImpositionPxl;
		
		bounceStopDuration = SlotGame.CurrentSpinMode.bounceStopDuration;
		bounceStopImpositionPxl = SlotGame.CurrentSpinMode.bounceStopImpositionPxl;
		
		spinStopDeceleration = SlotGame.CurrentSpinMode.spinStopDeceleration;
		spinDecelerationRatio = SlotGame.CurrentSpinMode.spinDecelerationRatio;
		
		// reel_id indexes the mode's per-reel delay array, so it must be a valid index into that
		// array.
		spinStopDelay = SlotGame.CurrentSpinMode.spinStopDelay[reel_id];
	}
	
	/// <summary>
	/// Both pairs are overwritten, but bounceDuration itself keeps its old value until byStopButton
	/// is next assigned.
	/// </summary>
	public void SetBounceDuration(float dur)
	{
		bounceStopDuration = bounceNormDuration = dur;
	}
	
	public void SetBounceImpositionPxl(float pxl)
	{
		bounceStopImpositionPxl = bounceNormImpositionPxl = pxl;
	}
}
