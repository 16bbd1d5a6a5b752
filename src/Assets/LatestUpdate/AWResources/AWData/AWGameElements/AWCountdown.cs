/*
 * Counts progress toward a firing point and runs an action there, once or repeatedly. Callers must
 * call startCountdown first: shouldStop starts true, and every increment is ignored while it
 * holds. incrementWithCount then adds iterations and fires once iterationThreshold is reached.
 * nextFireDate counts each iteration as two seconds, matching the threshold of half of
 * timeInterval.
 */
using System;
using UnityEngine;

[Serializable]
public class AWCountdown{

    public int timeInterval;
    public Action targetAction = () =>
    {
        Debug.Log("Empty Countdown fired");
        return;
    };
	public bool hasFired;
	public bool repeats;
	public int repeatMax = 7200;
	public bool shouldCatchUp = true;
	public bool shouldStop = true;
	public int iterationThreshold;
	public int iterations;

	public AWCountdown(){
	}

	public AWCountdown(int inputTimeInterval, Action inputAction, bool inputRepeats){
		timeInterval = inputTimeInterval;
		targetAction = inputAction;
		repeats = inputRepeats;
        iterationThreshold = inputTimeInterval / 2;
    }

	public virtual void startCountdown() {

        shouldStop = false;
        hasFired = false;
        iterations = 0;
	}

	/// <summary>
	/// One call fires at most once; when repeating, the reset to zero in startCountdown drops any
	/// iterations past the threshold.
	/// </summary>
	public void incrementWithCount(int iterationCount){
		if(!shouldStop){
			iterations += iterationCount;
			if(iterationThreshold <= iterations){
			   fire();  
			}
		}
	}

	public virtual void fire() {
		if(!shouldStop){
			hasFired = true;
            targetAction();
            if (repeats) {
                startCountdown();
            } else{
                stopCountdown();
            }
		}
	}

	public void stopCountdown(){
		shouldStop = true;
	}

	public virtual DateTime nextFireDate(){
		// For timeInterval 60 the threshold is 30; after 10 iterations this returns now plus 40
		// seconds.
		return DateTime.Now.AddSeconds((iterationThreshold - (iterations)) * 2);
	}

	public int timeIntervalToNextFireDate(){
        return Mathf.RoundToInt(Mathf.Abs((float)nextFireDate().timeIntervalSinceNow()));
	}

	public bool isActive(){
		if(timeIntervalToNextFireDate() > 0 && !shouldStop){
			return true;
		}
		return false;
	}
}
