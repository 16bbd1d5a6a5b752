/*
 * A self-updating Text that shows the time left until targetDate by putting a formatted duration
 * in place of "@time" in baseText each frame, and stops once the time reaches zero. While the
 * current game is paused, Update pushes targetDate later by each frame's delta time, so paused
 * time is not counted down.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

public class AWCountdownLabel : Text
{
	public string baseText = "@time";
	public DateTime targetDate = DateTime.Now;
	public AWDurationStringStyle style = AWDurationStringStyle.AWDurationStringStyleAbbreviated;

	public bool shouldRefresh = true;

	/// <summary>
	/// Resets the font, size and colour for best-fit display and turns refreshing back on, so a
	/// stopped label can be reused for a new target.
	/// </summary>
	public void setBaseTextAndTargetDateWithStyle(string inputBaseText, DateTime inputTargetDate, AWDurationStringStyle inputStyle)
	{
		this.text = string.Empty;
		this.fontSize = 300;
		this.resizeTextMinSize = 0;
		this.resizeTextMaxSize = 300;
		this.color = GNConstants.GNColorBlueGlow;
		this.alignment = TextAnchor.MiddleCenter;
		this.resizeTextForBestFit = true;
		UIKit.setLabelFont(this, "Roboto-Light");

		this.baseText = inputBaseText;
		this.targetDate = inputTargetDate;
		this.style = inputStyle;
		this.shouldRefresh = true;
	}

	void Update()
	{
		if (shouldRefresh && !AppDelegate.Instance.currentGame.isPaused) {
			this.text = baseText.Replace ("@time", formatCountdown ());
			if (targetDate.timeIntervalSinceNow () < 0) {
				stopCountdown ();
			}
		} else if (AppDelegate.Instance.currentGame.isPaused) {
			this.targetDate = this.targetDate.AddSeconds (Time.deltaTime);
		}
	}

	public string formatCountdown()
	{
		// Rounded to an int, so 2.6 left shows as 3.
		int duration = Mathf.RoundToInt((float)targetDate.timeIntervalSinceNow ());

		if (this.style == AWDurationStringStyle.AWDurationStringStyleVerbose) {
			// At zero or below, refreshing stops and a fixed zero string for this style is
			// returned without calling the formatter.
			if (duration <= 0) {
				stopCountdown ();
				return "0 seconds";
			}
			string formatted = AWConstants.stringWithDurationAndStyle (duration, style);
			return formatted.Replace ("  ", " ");
		} else if (style == AWDurationStringStyle.AWDurationStringStyleAbbreviated) {
			if (duration <= 0) {
				stopCountdown ();
				return "0s";
			}
			string formatted = AWConstants.stringWithDurationAndStyle (duration, style);
			return formatted.Replace ("  ", " ");
		} else {
			if (duration <= 0) {
				stopCountdown ();
				return"00";
			}
			string formatted = AWConstants.stringWithDurationAndStyle (duration, style);
			return formatted.Replace ("  ", " ");
		}
	}

	public void stopCountdown()
	{
		this.shouldRefresh = false;
	}
}
