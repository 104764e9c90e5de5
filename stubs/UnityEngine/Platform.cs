// Stand-in for the Unity engine (UnityEngine): Application, Debug, SystemInfo, Handheld, PlayerPrefs, Resources, TextAsset, WWW, WWWForm.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;
		public static event Action quitting;

		internal static readonly List<string> m_OpenedUrls = new List<string>();
		internal static NetworkReachability m_InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Always true in this stub, unlike Unity, which reports false in the editor outside Play
		/// mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Stays ReachableViaLocalAreaNetwork unless m_InternetReachability is changed, where Unity
		/// asks the device about its actual connection.
		/// </summary>
		public static NetworkReachability internetReachability { get { return m_InternetReachability; } }

		public static string persistentDataPath
		{
			get
			{
				// The path comes from UNITY_PERSISTENT_DATA_PATH or a fixed folder under local
				// application data, not from the company and product names as in Unity.
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn", "PersistentData");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// Only records the URL in m_OpenedUrls and prints it; unlike Unity, nothing is opened.
		/// </summary>
		public static void OpenURL(string url)
		{
			m_OpenedUrls.Add(url);
			Console.WriteLine("OpenURL: " + url);
		}

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			if (logMessageReceived != null)
				logMessageReceived(condition, stackTrace, type);
		}

		internal static void RaiseQuitting()
		{
			if (quitting != null)
				quitting();
		}

		internal static void ResetState()
		{
			logMessageReceived = null;
			quitting = null;
			m_OpenedUrls.Clear();
			m_InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			targetFrameRate = -1;
			EventSystems.EventSystem.ResetState();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }

		public static void LogException(Exception exception)
		{
			string condition = exception.GetType().Name + ": " + exception.Message;
			Console.WriteLine("Exception: " + condition);
			Application.RaiseLog(condition, TraceText(new System.Diagnostics.StackTrace(exception, true)), LogType.Exception);
		}

		/// <summary>
		/// DrawLine and DrawRay do nothing here, while Unity draws these lines in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

		static void Write(LogType type, object message)
		{
			string condition = message == null ? "Null" : message.ToString();
			Console.WriteLine(type == LogType.Log ? condition : type + ": " + condition);
			Application.RaiseLog(condition, TraceText(new System.Diagnostics.StackTrace(true)), type);
		}

		// One line per frame in Unity's form: "Class:Method (ArgType,ArgType) (at path/File.cs:12)".
		static string TraceText(System.Diagnostics.StackTrace trace)
		{
			StringBuilder sb = new StringBuilder();
			foreach (System.Diagnostics.StackFrame frame in trace.GetFrames())
			{
				System.Reflection.MethodBase method = frame.GetMethod();
				if (method == null || method.DeclaringType == typeof(Debug))
					continue;
				sb.Append(method.DeclaringType == null ? "" : method.DeclaringType.FullName).Append(':').Append(method.Name)
					.Append(" (").Append(string.Join(",", method.GetParameters().Select(p => p.ParameterType.Name))).Append(')');
				if (frame.GetFileName() != null)
					sb.Append(" (at ").Append(frame.GetFileName().Replace('\\', '/')).Append(':').Append(frame.GetFileLineNumber()).Append(')');
				sb.Append('\n');
			}
			return sb.ToString();
		}
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed value in this stub; Unity reports the limit of the graphics device.
		/// </summary>
		public static int maxTextureSize { get { return 8192; } }
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			// No movie plays and the call returns true at once, where Unity plays the movie full
			// screen on handheld devices.
			Console.WriteLine("PlayFullScreenMovie: " + path);
			return true;
		}
	}

	public static class PlayerPrefs
	{
		static string m_Path;
		static JObject m_Prefs;

		static JObject Prefs
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (m_Path != path)
				{
					m_Path = path;
					m_Prefs = File.Exists(path) ? JObject.Load(new JsonTextReader(new StringReader(File.ReadAllText(path))) { DateParseHandling = DateParseHandling.None }) : new JObject();
				}
				return m_Prefs;
			}
		}

		static JToken Get(string key, JTokenType type)
		{
			JToken value = Prefs[key];
			return value != null && value.Type == type ? value : null;
		}

		static void Set(string key, JToken value)
		{
			Prefs[key] = value;
			// Every set writes the whole JSON file to disk at once, unlike Unity, which keeps
			// changes in memory until Save is called or the application quits.
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, new JValue(value)); }
		public static void SetFloat(string key, float value) { Set(key, new JValue(value)); }
		public static void SetString(string key, string value) { Set(key, new JValue(value)); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			JToken value = Get(key, JTokenType.Integer);
			return value != null ? (int)value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			JToken value = Get(key, JTokenType.Float);
			return value != null ? (float)value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			JToken value = Get(key, JTokenType.String);
			return value != null ? (string)value : defaultValue;
		}

		public static bool HasKey(string key) { return Prefs[key] != null; }

		public static void Save() { File.WriteAllText(m_Path ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), Prefs.ToString()); }
	}

	public sealed class TextAsset : Object
	{
		readonly string m_Text;
		readonly byte[] m_Bytes;

		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Text = text; m_Bytes = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(string text, byte[] bytes) { m_Text = text; m_Bytes = bytes; }

		public string text { get { return m_Text; } }
		public byte[] bytes { get { return m_Bytes; } }
		public override string ToString() { return m_Text; }
	}

	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			// Only TextAsset loads in this stub, from a Resources folder beside the executable;
			// any other type gives null, unlike Unity, which loads every asset type from built
			// data.
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				return null;
			string full = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "Resources", path));
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
				return null;
			string file = Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
				.FirstOrDefault(f => Path.GetExtension(f) != ".meta" && (f == full || Path.ChangeExtension(f, null) == full));
			if (file == null)
				return null;
			TextAsset asset = new TextAsset(File.ReadAllText(file), File.ReadAllBytes(file));
			asset.name = Path.GetFileNameWithoutExtension(file);
			return asset;
		}
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(string.Join("&", m_Fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value)))); }
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();

		readonly Task m_Task;
		byte[] m_Bytes;
		string m_Error;

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form.data) { }

		WWW(string url, byte[] postData)
		{
			this.url = url;
			// The request runs on a thread-pool task through one shared HttpClient.
			m_Task = Task.Run(() => Fetch(url, postData));
		}

		public string url { get; private set; }
		public bool isDone { get { return m_Task.IsCompleted; } }
		public override bool keepWaiting { get { return !m_Task.IsCompleted; } }
		public string error { get { return isDone ? m_Error : null; } }
		public byte[] bytes { get { return isDone && m_Bytes != null ? m_Bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }

		public void LoadImageIntoTexture(Texture2D texture) { texture.LoadImage(bytes); }

		// Lets go of the downloaded data, as Unity's frees the request's buffers.
		public void Dispose() { m_Bytes = null; }

		async Task Fetch(string url, byte[] postData)
		{
			try
			{
				Uri uri = new Uri(url);
				// Hosts named in UNITY_HOST_MAP are sent to a loopback URL or read from a folder
				// instead; Unity has no such mapping and always contacts the real host.
				string target = uri.IsFile ? null : MappedTarget(uri.Host);
				if (uri.IsFile || (target != null && !target.StartsWith("http://") && !target.StartsWith("https://")))
				{
					string file = uri.IsFile ? uri.LocalPath : Path.Combine(target, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/'));
					if (File.Exists(file))
						m_Bytes = File.ReadAllBytes(file);
					else
						m_Error = uri.IsFile ? "Couldn't open file " + file : "404 Not Found";
					return;
				}
				if (target != null)
					uri = new Uri(target.TrimEnd('/') + uri.PathAndQuery);
				HttpResponseMessage response;
				if (postData == null)
					response = await s_Client.GetAsync(uri);
				else
				{
					ByteArrayContent content = new ByteArrayContent(postData);
					content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
					response = await s_Client.PostAsync(uri, content);
				}
				m_Bytes = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode)
					m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				m_Error = e.Message;
			}
		}

		// UNITY_HOST_MAP = "host=target;host=target", target a loopback base URL or a folder.
		static string MappedTarget(string host)
		{
			string map = Environment.GetEnvironmentVariable("UNITY_HOST_MAP");
			if (string.IsNullOrEmpty(map))
				return null;
			foreach (string pair in map.Split(';'))
			{
				int i = pair.IndexOf('=');
				if (i > 0 && string.Equals(pair.Substring(0, i).Trim(), host, StringComparison.OrdinalIgnoreCase))
					return pair.Substring(i + 1).Trim();
			}
			return null;
		}
	}
}
