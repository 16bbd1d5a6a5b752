/*
 * Moves the inherited bar from startDate to targetDate each frame and stops once the target has
 * passed. While the game is paused, both dates move later by the frame time, so the bar holds
 * still.
 */
using UnityEngine;

using System;

public class AWCountdownProgressBar : AWProgressBar
{
	public DateTime startDate;
	public DateTime targetDate;

	public bool shouldRefresh = true;

	public void setStartDateAndTargetDate(DateTime inputStart, DateTime inputTarget)
	{
		this.startDate = inputStart;
		this.targetDate = inputTarget;
	}

	void Update()
	{
		if (shouldRefresh && !AppDelegate.Instance.currentGame.isPaused) {
			// Example: with start 10 s before target and 4 s gone, this is 1 - (-6 / -10) = 0.4.
			this.setProgress(1f - (float)(DateTime.Now.timeIntervalSinceDate(targetDate) / startDate.timeIntervalSinceDate(targetDate)));
			if (DateTime.Now.timeIntervalSinceDate (targetDate) > 0f) {
				stopCountdown ();
			}
		} else if (AppDelegate.Instance.currentGame.isPaused) {
			this.startDate = this.startDate.AddSeconds (Time.deltaTime);
			this.targetDate = this.targetDate.AddSeconds (Time.deltaTime);
		}
	}

	public void stopCountdown()
	{
		this.shouldRefresh = false;
	}
}
