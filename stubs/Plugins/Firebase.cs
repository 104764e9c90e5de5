// Stand-in for the Firebase Unity SDK (App, Analytics, RemoteConfig): records analytics, serves remote config from a local JSON file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus { Available, UnavailableOther }

	public sealed class FirebaseApp
	{
		/// <summary>
		/// Always returns Available in this stub. Firebase checks the platform's dependencies, such
		/// as Google Play services on Android, and can report them missing or outdated.
		/// </summary>
		public static Task<DependencyStatus> CheckAndFixDependenciesAsync() { return Task.FromResult(DependencyStatus.Available); }
	}
}

namespace Firebase.Analytics
{
	public class Parameter
	{
		public readonly string Name;
		public readonly object Value;
		public Parameter(string name, long value) { Name = name; Value = value; }
		public Parameter(string name, double value) { Name = name; Value = value; }
		public Parameter(string name, string value) { Name = name; Value = value; }
	}

	public class LoggedEvent
	{
		public string Name;
		public Dictionary<string, object> Parameters = new Dictionary<string, object>();
	}

	public static class FirebaseAnalytics
	{
		public const string UserPropertySignUpMethod = "sign_up_method";

		public static readonly List<LoggedEvent> Events = new List<LoggedEvent>();
		public static readonly Dictionary<string, string> UserProperties = new Dictionary<string, string>();
		public static string UserId;
		public static string CurrentScreen;
		public static string CurrentScreenClass;
		public static bool CollectionEnabled = true;
		public static TimeSpan MinimumSessionDuration = TimeSpan.FromSeconds(10);
		public static TimeSpan SessionTimeoutDuration = TimeSpan.FromMinutes(30);

		public static void SetUserId(string id) { UserId = id; }
		public static void SetAnalyticsCollectionEnabled(bool enabled) { CollectionEnabled = enabled; }
		public static void SetUserProperty(string name, string property) { lock (Events) UserProperties[name] = property; }
		public static void SetMinimumSessionDuration(TimeSpan t) { MinimumSessionDuration = t; }
		public static void SetSessionTimeoutDuration(TimeSpan t) { SessionTimeoutDuration = t; }
		public static void SetCurrentScreen(string screenName, string screenClass) { CurrentScreen = screenName; CurrentScreenClass = screenClass; }

		public static void LogEvent(string name) { LogEvent(name, new Parameter[0]); }

		/// <summary>
		/// Events are recorded even when CollectionEnabled is false in this stub, whereas Firebase
		/// collects nothing while collection is disabled.
		/// </summary>
		public static void LogEvent(string name, params Parameter[] parameters)
		{
			LoggedEvent e = new LoggedEvent { Name = name };
			foreach (Parameter p in parameters)
				e.Parameters[p.Name] = p.Value;
			lock (Events) Events.Add(e);
			Console.WriteLine("[Firebase] " + name + "(" + string.Join(", ", parameters.Select(p => p.Name + "=" + p.Value)) + ")");
		}

		public static void ClearRecorded()
		{
			lock (Events) { Events.Clear(); UserProperties.Clear(); }
			UserId = null; CurrentScreen = null; CurrentScreenClass = null;
		}
	}
}

namespace Firebase.RemoteConfig
{
	public struct ConfigValue
	{
		readonly string m_Value;
		public ConfigValue(string value) { m_Value = value; }
		public string StringValue { get { return m_Value ?? ""; } }
		public long LongValue { get { long v; return long.TryParse(m_Value, out v) ? v : 0; } }
	}

	public static class FirebaseRemoteConfig
	{
		static Dictionary<string, string> s_Fetched;
		static Dictionary<string, string> s_Active = new Dictionary<string, string>();

		/// <summary>
		/// cacheExpiration is ignored here, and the file is read on every call. Firebase serves
		/// cached values younger than that span without asking the server.
		/// </summary>
		public static Task FetchAsync(TimeSpan cacheExpiration)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			string path = Environment.GetEnvironmentVariable("FIREBASE_REMOTE_CONFIG");
			// An unreadable file fails the fetch, as a failed request would.
			try
			{
				if (!string.IsNullOrEmpty(path) && File.Exists(path))
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
						foreach (JsonProperty p in doc.RootElement.EnumerateObject())
							values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
			}
			catch (Exception e)
			{
				return Task.FromException(e);
			}
			s_Fetched = values;
			return Task.CompletedTask;
		}

		public static bool ActivateFetched()
		{
			if (s_Fetched == null)
				return false;
			bool changed = s_Fetched.Count != s_Active.Count || s_Fetched.Any(p => !s_Active.TryGetValue(p.Key, out string v) || v != p.Value);
			s_Active = s_Fetched;
			s_Fetched = null;
			return changed;
		}

		public static ConfigValue GetValue(string key)
		{
			string v;
			return new ConfigValue(s_Active.TryGetValue(key, out v) ? v : null);
		}
	}
}
