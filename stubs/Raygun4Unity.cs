// Stand-in for Raygun4Unity (Mindscape's crash-report client, a third-party library): not the real library
// but a plain replacement written from the game's calls. Send writes the report to standard output (not
// through UnityEngine.Debug, which would loop back into the crash handler) and keeps it in RaygunClient.sent.
using System;
using System.Collections;
using System.Collections.Generic;
using Mindscape.Raygun4Unity.Messages;

namespace Mindscape.Raygun4Unity
{
	public class RaygunClient
	{
		public class Report
		{
			public string message;
			public string stackTrace;
			public List<string> tags;
		}

		/// <summary>
		/// Every report sent, oldest first.
		/// </summary>
		public static readonly List<Report> sent = new List<Report>();

		public RaygunClient(string apiKey)
		{
		}

		public string ApplicationVersion { get; set; }

		public RaygunIdentifierMessage UserInfo { get; set; }

		public void Send(string message, string stackTrace, IList<string> tags, IDictionary userCustomData)
		{
			List<string> tagList = tags == null ? new List<string>() : new List<string>(tags);
			sent.Add(new Report { message = message, stackTrace = stackTrace, tags = tagList });
			Console.WriteLine("[Raygun] " + message + " | tags: " + string.Join(", ", tagList));
		}
	}
}

namespace Mindscape.Raygun4Unity.Messages
{
	public class RaygunIdentifierMessage
	{
		public RaygunIdentifierMessage(string user)
		{
		}

		public bool IsAnonymous { get; set; }
	}
}
