/*
 * Animates a number from currentValue toward finalValue over roughly duration seconds and writes
 * it into baseText at "@value" with thousands separators. Either begin method starts it, and
 * Update stops itself on arrival.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

public class AWCountingLabel : Text
{
	public bool shouldRefresh = false;

	public double startingValue;
	public double finalValue;
	public double currentValue;
	public double duration;
	public double spacing;
	public string baseText;
	
	public void beginCountingWithDuration (double inputDuration)
	{
		this.duration = inputDuration;
		this.shouldRefresh = true;
	}

	public void beginCounting()
	{
		beginCountingWithDuration (this.duration);
	}

	void Update()
	{
		if (shouldRefresh) {
			if ((finalValue > startingValue && currentValue >= finalValue) || (finalValue < startingValue && currentValue <= finalValue)) {
				this.shouldRefresh = false;
				return;
			}
			// The step assumes 60 frames per second, so counting 0 to 600 over 2 s adds 5 per
			// frame.
			double iterator = (finalValue-startingValue)/(60.0*duration);
			if (finalValue > startingValue) {
				// Clamped so the last step lands exactly on finalValue.
				currentValue = Mathf.Min ((float)currentValue+(float)iterator, (float)finalValue);
			} else {
				currentValue = Mathf.Max ((float)currentValue+(float)iterator, (float)finalValue);
			}

			this.text = baseText.Replace ("@value", (Mathf.Round ((float)currentValue)).ToString ("N0"));
			GetComponent<LetterSpacing> ().spacing = (float)spacing;
		}
	}
}
