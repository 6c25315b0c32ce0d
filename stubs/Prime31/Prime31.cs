// Stand-in for the Prime31 social and push plug-ins: a sign-in and push stand-in. The user and friends come from social.json;
// posts and dialogs are reported on standard output and complete; pushed messages wait in a queue until checkForNotifications.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public class Facebook
{
	public static Facebook instance = new Facebook();

	internal static JsonElement social = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "social.json"))).RootElement;

	public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
	{
		Console.WriteLine("Facebook post: " + message);
		completionHandler(null, "ok");
	}

	/// <summary>Answers the signed-in user's friends as two result sets: those who play the game, then the others. The query text is not read.</summary>
	public void fqlQuery(string query, Action<string, object> completionHandler)
	{
		if (!FacebookAndroid.isSessionValid()) { completionHandler("not signed in", null); return; }
		var friends = social.GetProperty("users").EnumerateArray().Where(u => u.GetProperty("friend").GetBoolean()).ToArray();
		Func<bool, object> set = installed => friends.Where(u => u.GetProperty("installed").GetBoolean() == installed)
			.Select(u => new { uid = long.Parse(u.GetProperty("uid").GetString()), name = u.GetProperty("name").GetString() }).ToArray();
		completionHandler(null, JsonSerializer.Serialize(new object[] { new { name = "app_friends", fql_result_set = set(true) }, new { name = "other_friends", fql_result_set = set(false) } }));
	}
}

public static class FacebookAndroid
{
	static List<string> permissions;

	public static void loginWithPublishPermissions(string[] requested) { permissions = requested.ToList(); }
	public static bool isSessionValid() { return permissions != null; }
	public static List<string> getSessionPermissions() { return permissions ?? new List<string>(); }
	public static string getAccessToken() { return isSessionValid() ? "token-" + Facebook.social.GetProperty("me").GetString() : ""; }

	public static void showDialog(string dialogType, Dictionary<string, string> options)
	{
		Console.WriteLine("Facebook dialog: " + dialogType + " " + string.Join(" ", options.Select(p => p.Key + "=" + p.Value)));
	}
}

namespace Prime31
{
	public static class GoogleCloudMessagingManager
	{
		public static event Action<Dictionary<string, object>> notificationReceivedEvent;
		public static event Action<string> registrationSucceededEvent;
		public static event Action<string> registrationFailedEvent;
		public static event Action<string> unregistrationFailedEvent;
		public static event Action unregistrationSucceededEvent;

		internal static void Registered(string id) { registrationSucceededEvent?.Invoke(id); }
		internal static void Received(Dictionary<string, object> message) { notificationReceivedEvent?.Invoke(message); }
	}

	public static class GoogleCloudMessaging
	{
		/// <summary>Answers a registration id made from the sender id and this install.</summary>
		public static void register(string senderId) { GoogleCloudMessagingManager.Registered(senderId + ":" + Guid.NewGuid().ToString("N")); }

		/// <summary>Queues a pushed message on the device until checkForNotifications delivers it.</summary>
		public static void Push(string message)
		{
			PlayerPrefs.SetString("gcm.queue", JsonSerializer.Serialize(Queue().Append(message).ToArray()));
		}

		public static void checkForNotifications()
		{
			var waiting = Queue();
			PlayerPrefs.SetString("gcm.queue", "");
			foreach (string message in waiting)
				GoogleCloudMessagingManager.Received(new Dictionary<string, object> { { "message", message } });
		}

		static string[] Queue()
		{
			string queue = PlayerPrefs.GetString("gcm.queue");
			return queue == "" ? new string[0] : JsonSerializer.Deserialize<string[]>(queue);
		}
	}

	public static class Utils
	{
		public static void logObject(object o) { Debug.Log(JsonSerializer.Serialize(o)); }
	}
}
