/*
 * Repeating countdown whose first period is exactly timeInterval and whose later periods are
 * redrawn within randRadius of it.
 */
using System;
using UnityEngine;

[Serializable]
public class AWVariableCountdown : AWCountdown{

	public int randRadius;

	public AWVariableCountdown(){
	}

	public AWVariableCountdown(int inputTimeInterval, int inputRandRadius, Action inputAction, bool inputRepeats) : base(inputTimeInterval, inputAction, inputRepeats){
		randRadius = inputRandRadius;
	}

	/// <summary>
	/// fire sets hasFired before restarting, so only restarts after a firing use AWRandRadius; 600
	/// with radius 60 gives a threshold in 270..330.
	/// </summary>
	public override void startCountdown() {

        if (!hasFired) {
            iterationThreshold = timeInterval / 2;
        } else {
            iterationThreshold = AWConstants.AWRandRadius(timeInterval, randRadius) / 2;
        }
        shouldStop = false;
        hasFired = false;
        iterations = 0;
	}
}
