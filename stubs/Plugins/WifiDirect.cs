// Stand-in for the Wi-Fi Direct plugin's WifiDirectBase: processes on one machine pair through service-record files (WIFI_DIRECT_DIR) and loopback TCP.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using UnityEngine;

public class WifiDirectBase : MonoBehaviour
{
	public class ServiceRecordFile
	{
		public string address { get; set; }
		public string deviceName { get; set; }
		public string service { get; set; }
		public Dictionary<string, string> record { get; set; }
		public int port { get; set; }
		public int pid { get; set; }
	}

	public bool m_Initialized;
	public Dictionary<string, Dictionary<string, string>> m_ServiceRecords = new Dictionary<string, Dictionary<string, string>>();

	TcpListener m_Listener;
	TcpClient m_Client;
	BinaryWriter m_Writer;
	string m_Address;
	string m_RecordPath;
	bool m_Discovering;
	float m_NextDiscovery;
	readonly ConcurrentQueue<Action> m_MainThread = new ConcurrentQueue<Action>();

	static string Folder
	{
		get
		{
			string dir = Environment.GetEnvironmentVariable("WIFI_DIRECT_DIR");
			return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "wifi-direct") : dir;
		}
	}

	public virtual void onServiceFound(string addr) { }
	public virtual void onConnect() { }
	public virtual void onDisconnect() { }
	public virtual void onMessage(string message) { }

	/// <summary>
	/// The object name is ignored and isReady is only this flag: the plug-in's callbacks here are
	/// direct calls to this object's virtual methods, queued to the main thread and run in Update,
	/// whereas the Android plug-in delivers them to the named GameObject.
	/// </summary>
	public void initialize(string gameObjectName) { m_Initialized = true; }
	public bool isReady() { return m_Initialized; }
	/// <summary>
	/// The machine name plus the process id, unlike the Android plug-in, which gives the device's
	/// Wi-Fi Direct name; this lets two processes on one machine tell each other apart.
	/// </summary>
	public string GetDeviceName() { return Environment.MachineName + "-" + Environment.ProcessId; }

	public void broadcastService(string service, Dictionary<string, string> record)
	{
		if (m_Listener == null)
		{
			m_Listener = new TcpListener(IPAddress.Loopback, 0);
			m_Listener.Start();
			TcpListener listener = m_Listener;
			new Thread(() =>
			{
				try
				{
					while (true)
					{
						TcpClient client = listener.AcceptTcpClient();
						m_MainThread.Enqueue(() => Connected(client));
					}
				}
				catch (Exception) { }
			}) { IsBackground = true }.Start();
		}
		int port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
		m_Address = IPAddress.Loopback + ":" + port;
		Directory.CreateDirectory(Folder);
		m_RecordPath = Path.Combine(Folder, port + ".json");
		ServiceRecordFile file = new ServiceRecordFile { address = m_Address, deviceName = GetDeviceName(), service = service, record = record, port = port, pid = Environment.ProcessId };
		File.WriteAllText(m_RecordPath + ".tmp", JsonSerializer.Serialize(file));
		File.Move(m_RecordPath + ".tmp", m_RecordPath, true);
	}

	public void discoverServices()
	{
		m_Discovering = true;
		Discover();
	}

	void Discover()
	{
		m_NextDiscovery = Time.unscaledTime + 1f;
		List<ServiceRecordFile> found = new List<ServiceRecordFile>();
		if (Directory.Exists(Folder))
			foreach (string path in Directory.GetFiles(Folder, "*.json").OrderBy(p => p))
			{
				ServiceRecordFile file = Read(path);
				if (file != null && file.address != m_Address && ProcessAlive(file.pid))
					found.Add(file);
			}
		foreach (string gone in m_ServiceRecords.Keys.Where(a => !found.Any(f => f.address == a)).ToList())
			m_ServiceRecords.Remove(gone);
		foreach (ServiceRecordFile file in found)
			if (!m_ServiceRecords.ContainsKey(file.address))
			{
				m_ServiceRecords[file.address] = file.record;
				onServiceFound(file.address);
			}
	}

	// A record can vanish between listing and reading when its owner terminates.
	static ServiceRecordFile Read(string path)
	{
		try { return JsonSerializer.Deserialize<ServiceRecordFile>(File.ReadAllText(path)); }
		catch (FileNotFoundException) { return null; }
	}

	static bool ProcessAlive(int pid)
	{
		try { return !Process.GetProcessById(pid).HasExited; }
		catch (ArgumentException) { return false; }
	}

	public void connectToService(string address)
	{
		// The address is the record's loopback endpoint, "<loopback>:<port>".
		TcpClient client = new TcpClient();
		client.Connect(IPAddress.Loopback, int.Parse(address.Substring(address.LastIndexOf(':') + 1)));
		m_MainThread.Enqueue(() => Connected(client));
	}

	void Connected(TcpClient client)
	{
		if (m_Client != null)
			m_Client.Close();
		m_Client = client;
		m_Writer = new BinaryWriter(client.GetStream(), Encoding.UTF8);
		BinaryReader reader = new BinaryReader(client.GetStream(), Encoding.UTF8);
		new Thread(() =>
		{
			try
			{
				while (true)
				{
					string message = reader.ReadString();
					m_MainThread.Enqueue(() => onMessage(message));
				}
			}
			catch (Exception) { }
			m_MainThread.Enqueue(() =>
			{
				if (m_Client != client)
					return;
				CloseConnection();
				onDisconnect();
			});
		}) { IsBackground = true }.Start();
		onConnect();
	}

	void CloseConnection()
	{
		if (m_Client != null)
			m_Client.Close();
		m_Client = null;
		m_Writer = null;
	}

	// One message is one length-prefixed UTF-8 string.
	public void sendMessage(string message)
	{
		if (m_Writer == null)
			return;
		m_Writer.Write(message);
		m_Writer.Flush();
	}

	public void terminate()
	{
		m_Discovering = false;
		m_Initialized = false;
		CloseConnection();
		if (m_Listener != null)
			m_Listener.Stop();
		m_Listener = null;
		if (m_RecordPath != null)
			File.Delete(m_RecordPath);
		m_RecordPath = null;
		m_Address = null;
		m_ServiceRecords.Clear();
	}

	protected virtual void Update()
	{
		Action action;
		while (m_MainThread.TryDequeue(out action))
			action();
		if (m_Discovering && Time.unscaledTime >= m_NextDiscovery)
			Discover();
	}

	protected virtual void OnDestroy()
	{
		terminate();
	}
}
