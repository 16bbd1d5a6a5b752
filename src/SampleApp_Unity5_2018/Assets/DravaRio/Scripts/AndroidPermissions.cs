using System;
using System.Collections.Generic;

namespace DravaRio
{
	// Android's PackageManager permission states (checkSelfPermission / onRequestPermissionsResult values).
	public enum NativeAndroidPermissionStatus
	{
		Denied = -1,
		Granted = 0
	}

	// Answer of DravaRioSDK.GetAndroidPermissionStatus: the permission's state, or why it could not be read.
	public class AndroidPermissionStatusResponse
	{
		public AndroidPermissionStatusResponse(string permission, NativeAndroidPermissionStatus status)
		{
			Permission = permission;
			Status = status;
			Available = true;
		}

		public AndroidPermissionStatusResponse(string permission, string error)
		{
			Permission = permission;
			Error = error;
			Available = false;
		}

		public string Permission { get; private set; }
		public NativeAndroidPermissionStatus Status { get; private set; }
		public bool Available { get; private set; }
		public string Error { get; private set; }

		public override string ToString()
		{
			return Available ? Status.ToString() : "Unavailable (" + Error + ")";
		}
	}

	// JSON the native permission plugin sends back with the request results.
	[Serializable]
	internal class AndroidPermissionResults
	{
		public List<AndroidPermissionRequestResult> results;
	}
}
