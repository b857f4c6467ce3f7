// Stand-in for the Prime31 Facebook plug-in (the Facebook sign-in and Graph service). It is not
// that product's code: there is no network. The account signed in on the device comes from
// settings (FB_USER_ID, FB_USER_NAME; FB_USER_ID set to "" means no account), the app id from
// FB_APP_ID, and scores are kept in memory. Graph requests answer at once, synchronously.
#nullable disable
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace Prime31
{
	public enum HTTPVerb
	{
		GET,
		POST
	}

	public enum FacebookSessionDefaultAudience
	{
		OnlyMe,
		Friends,
		Everyone
	}

	public static class FacebookAndroid
	{
		// Session state of this stand-in. UserId is null while no session is open.
		internal static string UserId;
		internal static string UserName;
		internal static readonly List<string> Permissions = new List<string>();
		// Scores posted through "me/scores", by user id.
		internal static readonly Dictionary<string, (string Name, int Score)> Scores = new Dictionary<string, (string, int)>();
		/// <summary>
		/// STAND-IN ONLY (tests): while true, reauthorize grants nothing, as when the player keeps
		/// declining the publish permissions. Only a test sets it; ResetStandIn clears it.
		/// </summary>
		public static bool RefusesPublishForTests;

		/// <summary>
		/// Starts the service. With openSession true and an account on the device, a session opens
		/// with the read permission "public_profile" only.
		/// </summary>
		public static void init(bool openSession)
		{
			if (!openSession)
				return;
			string id = Environment.GetEnvironmentVariable("FB_USER_ID") ?? "1000001";
			if (id == string.Empty)
				return;
			UserId = id;
			UserName = Environment.GetEnvironmentVariable("FB_USER_NAME") ?? "Player One";
			Permissions.Clear();
			Permissions.Add("public_profile");
		}

		public static bool isSessionValid()
		{
			return UserId != null;
		}

		/// <summary>Granted permissions, or null when no session is open.</summary>
		public static List<object> getSessionPermissions()
		{
			return UserId == null ? null : Permissions.Cast<object>().ToList();
		}

		/// <summary>Grants the given permissions on top of the ones held (needs an open session).</summary>
		public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
		{
			UnityEngine.Engine.Print("facebook: reauthorize " + string.Join(",", permissions));
			if (UserId == null || RefusesPublishForTests)
				return;
			foreach (string permission in permissions)
				if (!Permissions.Contains(permission))
					Permissions.Add(permission);
		}

		public static void showDialog(string dialogType, Dictionary<string, string> parameters)
		{
			var pairs = (parameters ?? new Dictionary<string, string>()).Select(p => p.Key + "=" + p.Value);
			UnityEngine.Engine.Print("facebook dialog " + dialogType + ": " + string.Join("; ", pairs));
		}

		public static void logout()
		{
			UserId = null;
			UserName = null;
			Permissions.Clear();
			UnityEngine.Engine.Print("facebook: logout");
		}

		/// <summary>STAND-IN ONLY (tests): closes the session and forgets all posted scores.</summary>
		public static void ResetStandIn()
		{
			UserId = null;
			UserName = null;
			Permissions.Clear();
			Scores.Clear();
			RefusesPublishForTests = false;
		}
	}

	public class Facebook
	{
		public static readonly Facebook instance = new Facebook();

		private Facebook()
		{
		}

		// A request the service refuses; its message is the error string handed to the handler.
		private sealed class GraphError : Exception
		{
			public GraphError(string message) : base(message)
			{
			}
		}

		public void graphRequest(string path, HTTPVerb verb, Action<string, object> completionHandler)
		{
			graphRequest(path, verb, null, completionHandler);
		}

		/// <summary>
		/// Answers by calling completionHandler(error, result) before returning. Results are JSON
		/// text (a string), except a score post which answers true.
		/// </summary>
		public void graphRequest(string path, HTTPVerb verb, Dictionary<string, object> parameters, Action<string, object> completionHandler)
		{
			string error = null;
			object result = null;
			try
			{
				result = Answer(path ?? string.Empty, verb, parameters ?? new Dictionary<string, object>());
			}
			catch (GraphError e)
			{
				error = e.Message;
			}
			completionHandler?.Invoke(error, result);
		}

		private static object Answer(string path, HTTPVerb verb, Dictionary<string, object> parameters)
		{
			if (!FacebookAndroid.isSessionValid())
				throw new GraphError("Facebook session is not open");

			string appId = Environment.GetEnvironmentVariable("FB_APP_ID") ?? "YOUR_FACEBOOK_APP_ID";
			string query = string.Empty;
			int mark = path.IndexOf('?');
			if (mark >= 0)
			{
				query = path.Substring(mark + 1);
				path = path.Substring(0, mark);
			}
			path = path.Trim('/');

			if (path == "me/scores" && verb == HTTPVerb.POST)
			{
				parameters.TryGetValue("score", out object raw);
				if (raw == null || !int.TryParse(Convert.ToString(raw, System.Globalization.CultureInfo.InvariantCulture), out int score))
					throw new GraphError("(#100) score must be an integer");
				FacebookAndroid.Scores[FacebookAndroid.UserId] = (FacebookAndroid.UserName, score);
				return true;
			}
			if (path == "me/scores" && verb == HTTPVerb.GET)
			{
				var own = FacebookAndroid.Scores.Where(s => s.Key == FacebookAndroid.UserId);
				return ScoresJson(own, appId);
			}
			if (path == appId + "/scores" && verb == HTTPVerb.GET)
			{
				int limit = int.MaxValue;
				foreach (string pair in query.Split('&'))
					if (pair.StartsWith("limit=") && int.TryParse(pair.Substring(6), out int n) && n >= 0)
						limit = n;
				var top = FacebookAndroid.Scores.OrderByDescending(s => s.Value.Score).Take(limit);
				return ScoresJson(top, appId);
			}
			throw new GraphError("(#803) Unknown Graph request: " + verb + " " + path);
		}

		// {"data":[{"user":{"id":..,"name":..},"score":..,"application":{"name":"Game","id":..}}, ...]}
		private static string ScoresJson(IEnumerable<KeyValuePair<string, (string Name, int Score)>> entries, string appId)
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new Utf8JsonWriter(stream))
				{
					writer.WriteStartObject();
					writer.WriteStartArray("data");
					foreach (var entry in entries)
					{
						writer.WriteStartObject();
						writer.WriteStartObject("user");
						writer.WriteString("id", entry.Key);
						writer.WriteString("name", entry.Value.Name);
						writer.WriteEndObject();
						writer.WriteNumber("score", entry.Value.Score);
						writer.WriteStartObject("application");
						writer.WriteString("name", "Game");
						writer.WriteString("id", appId);
						writer.WriteEndObject();
						writer.WriteEndObject();
					}
					writer.WriteEndArray();
					writer.WriteEndObject();
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}
	}
}
