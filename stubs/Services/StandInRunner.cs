// Stand-in helper for the outside services (ad network, billing store, customer support, Adjust, Swrve): real SDKs answer
// from their own threads or servers some time after a call; this runs those answers on later frames of the engine loop.
using System;
using System.Collections;
using UnityEngine;

namespace Services
{
	public class StandInRunner : MonoBehaviour
	{
		private static StandInRunner _instance;

		private static StandInRunner Instance
		{
			get
			{
				if (!_instance)
				{
					GameObject go = new GameObject("StandInServices");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<StandInRunner>();
				}
				return _instance;
			}
		}

		// Raised when the engine loop is reset (the runner object destroyed): answers not yet given are dropped.
		public static event Action Stopped;

		private void OnDestroy()
		{
			if (_instance == this && Stopped != null)
				Stopped();
		}

		// Runs `action` after `delaySeconds` of game time (0: on the next frame).
		public static void Schedule(float delaySeconds, Action action)
		{
			Instance.StartCoroutine(Run(delaySeconds, action));
		}

		private static IEnumerator Run(float delaySeconds, Action action)
		{
			if (delaySeconds > 0f)
				yield return new WaitForSeconds(delaySeconds);
			else
				yield return null;
			action();
		}
	}
}
