using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using SwrveUnityMiniJSON;

namespace DravaRio
{
	public enum ResultCode
	{
		Success,
		NetworkError,
		ServerError,
		InvalidReceipt
	}

	// Posts a purchase receipt to the publisher backend (answers arrive on a later frame).
	public static class ReceiptUploader
	{
		public const string ReceiptEndpoint = "https://receipts.dravario.example/v1/receipts";

		public static void PostReceipt(MonoBehaviour host, string transactionId, string receiptPayload, Action<ResultCode> done)
		{
			host.StartCoroutine(PostReceiptRoutine(transactionId, receiptPayload, done));
		}

		private static IEnumerator PostReceiptRoutine(string transactionId, string receiptPayload, Action<ResultCode> done)
		{
			Dictionary<string, object> body = new Dictionary<string, object>
			{
				{ "transaction_id", transactionId },
				{ "receipt", receiptPayload },
				{ "tpdid", TPLocalData.Tpdid },
				{ "install_key", TPDeviceInfo.InstallKey ?? string.Empty },
				{ "bundle_id", TPDeviceInfo.BundleId ?? string.Empty }
			};

			ResultCode result;
			using (UnityWebRequest request = UnityWebRequest.Post(ReceiptEndpoint, Json.Serialize(body)))
			{
				yield return request.SendWebRequest();

				if (request.isNetworkError)
				{
					result = ResultCode.NetworkError;
				}
				else if (request.responseCode >= 400 && request.responseCode < 500)
				{
					result = ResultCode.InvalidReceipt;
				}
				else if (request.responseCode >= 500)
				{
					result = ResultCode.ServerError;
				}
				else
				{
					result = ResultCode.Success;
				}

				if (result == ResultCode.Success)
				{
					TPLogger.Log("[TP-SDK] Receipt " + transactionId + " uploaded", true);
				}
				else
				{
					TPLogger.LogWarning("[TP-SDK] Receipt " + transactionId + " upload failed: " + result + " " + request.error, true);
				}
			}

			if (done != null)
			{
				done(result);
			}
		}
	}
}
