/*
 * Reports Unity log exceptions, errors and warnings to Raygun, sending each distinct stack trace
 * only once. Awake creates the client and the sent-trace list, and Start subscribes
 * HandleException to Unity's log callback, so that state exists before any message arrives. Each
 * report is tagged with its log type, a running error count and a platform string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Mindscape.Raygun4Unity;
using Mindscape.Raygun4Unity.Messages;

public class StationEngineCrashlytics : AbstractStationEngineComponent {
	private List<string> sendedStackTraces;
	private int logErrorCounter;
	private RaygunClient client;
	private string userID;

	public StationEngineCrashlytics () {
	}

	void Awake () {
		logErrorCounter = 0;
		sendedStackTraces = new List<string> ();
		userID = SystemInfo.deviceUniqueIdentifier.ToString ();
		client = new RaygunClient ("YOUR_RAYGUN_API_KEY");
		client.ApplicationVersion = Application.version;
		client.UserInfo = new RaygunIdentifierMessage (userID){ IsAnonymous = true };

	}




	void Start () {
	
		Application.logMessageReceived += HandleException;
	}




	void HandleException (string message, string stackTrace, LogType type) {

		if (type == LogType.Exception || type == LogType.Error || type == LogType.Warning) {

			if (type == LogType.Warning && message.IndexOf ("improper JSON formatting:") > -1) {
				return;
			}

			// Play Games plugin messages are cut to begin at their WARNING or ERROR marker and
			// given a shorter prefix.
			if (message.IndexOf ("!!! [Play Games Plugin DLL]") > -1) {
				int warningStartIndex = message.IndexOf("WARNING");
				message = "[Play Games Plugin DLL] " +  message.Substring (warningStartIndex, message.Length - warningStartIndex);
			} else if (message.IndexOf ("*** [Play Games Plugin DLL]") > -1) {
				int errorStartIndex = message.IndexOf("ERROR");
				message = "[Play Games Plugin DLL] " +  message.Substring (errorStartIndex, message.Length - errorStartIndex);
			}

			// Duplicates are detected by stack trace alone, so a different message with an already
			// sent trace is dropped.
			bool isStackTraceSentedBefore = sendedStackTraces.Contains (stackTrace);

			if (!isStackTraceSentedBefore) {
				string logTypeString = type.ToString ();

				var platformString = "Unknown";
				platformString = "Android";

				var timerString = "ErrorCount_" + IncreaseLogCounter (type);


				List<string> tags = new List<string>
				{logTypeString, timerString, platformString};

				var customData = new Dictionary<string, string>
				{ };

				client.Send(message, stackTrace, tags, customData);
				sendedStackTraces.Add (stackTrace);
			}
		}
	}





	/// <summary>
	/// Returns the count before incrementing, so the first error is tagged ErrorCount_0 and the
	/// next ErrorCount_1, while warnings reuse the current value without advancing it.
	/// </summary>
	int IncreaseLogCounter(LogType type) {
		int oldCounter = logErrorCounter;
		if (type != LogType.Warning) {
			logErrorCounter ++;
		}
		return oldCounter;
	}
}
