/*
 * Keeps a static queue of outgoing events, sent as one JSON array by SendAllData and then cleared,
 * and routes incoming arrays to registered interfaces by object and interface ID. Start ends any
 * earlier session, waits until the Wifi Direct backend is ready, advertises this device and starts
 * discovery. Advertising marks the device as server, and ConnectToServer later marks it as client.
 * When a connection opens on the server, it loads its save data and queues a LevelSync event
 * carrying that data. A received LevelSync makes the other side load the data and skip the rest of
 * that batch.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Creates, uses, and terminates wifi direct connections.
/// Each device advertises itself as a service and discovers other services; a device that
/// connects to a discovered service becomes the client, while the advertising device acts as
/// server and sends its level data once connected. Events are exchanged as batches of messages.
/// </summary>
public class WifiDirectManager : MonoBehaviour
{
    /// <summary>
    /// Finds the backend in the scene when none is cached; Unity's overloaded bool test also treats
    /// a destroyed object as missing.
    /// </summary>
    public static WifiDirectBase m_Wifi
    {
        get
        {
            if (m_WifiP)
            {
                return m_WifiP;
            }

            m_WifiP = FindObjectOfType<WifiDirectBase>();
            return m_WifiP;
        }
        set { m_WifiP = value; }
    }

    public static bool m_IsServer;
    private static WifiDirectBase m_WifiP;

    private static List<WifiJSON> m_EventsToSend = new List<WifiJSON>();

    public static void AddDataToSendMessage(WifiJSON json)
    {
        m_EventsToSend.Add(json);
    }

    public static void SendAllData()
    {
        if (m_EventsToSend.Count == 0)
        {
            return;
        }

        // The queue is cleared only after sendMessage returns.
        m_Wifi.sendMessage(JsonConvert.SerializeObject(m_EventsToSend));
        m_EventsToSend.Clear();
    }

    public static void OnConnected()
    {
        if (m_IsServer)
        {
            Debug.Log("-*------------server connect");
            // The LevelSync event is queued inside the fade callback, after loading, so it goes
            // out with the next SendAllData.
            GameHUD.CallFadeToBlack(() =>
            {
                SaveManager.LoadData();
                Intro.Enable(false);
                InputProcess.EnableInputs(true);
                GameHUD.CallFadeToAlpha();

                AddDataToSendMessage(new WifiJSON
                {
                    eventType = ActionType.LevelSync,
                    data = JsonConvert.SerializeObject(SaveManager.GetData())
                });
            });
        }
    }

    public static void OnMessageReceived(string wifiEvent)
    {
        Debug.Log("Unity Received message: " + wifiEvent);

        List<WifiJSON> jsonList = JsonConvert.DeserializeObject<List<WifiJSON>>(wifiEvent);
        for (int i = 0; i < jsonList.Count; i++)
        {
            WifiJSON wj = jsonList[i];
            // LevelSync loads the sent save data and ends the loop, so events after it in the same
            // batch are not dispatched.
            if (wj.eventType == ActionType.LevelSync)
            {
                Debug.Log("level sync received ");
                GameHUD.CallFadeToBlack(() =>
                {
                    SaveManager.LoadData(wj.data);
                    Intro.Enable(false);
                    InputProcess.EnableInputs(true);
                    GameHUD.CallFadeToAlpha();
                });
                break;
            }

            IDataLoader registeredInterface = RegisterManager.GetRegisteredInterface(wj.objectID, wj.interfaceID);
            if (registeredInterface != null)
            {
                registeredInterface.ReceiveEvent(wj);
            }
            else
            {
                Debug.Log(wj.objectID + " " + wj.interfaceID + " not found");
            }
        }
    }

    /// <summary>
    /// True only when the backend exists, has initialized and has found at least one service
    /// record.
    /// </summary>
    public static bool IsConnectionAvailable()
    {
        if (m_Wifi == null)
        {
            return false;
        }

        if (!m_Wifi.m_Initialized)
        {
            return false;
        }

        if (m_Wifi.m_ServiceRecords == null)
        {
            return false;
        }

        if (m_Wifi.m_ServiceRecords.Count == 0)
        {
            return false;
        }

        return true;
    }

    public static void ConnectToServer(int index)
    {
        m_IsServer = false;
        // ElementAt throws for an index outside the number of service records.
        m_Wifi.connectToService(m_Wifi.m_ServiceRecords.ElementAt(index).Key);
    }

    private void Start()
    {
        // Static fields outlive scene loads, so the queue is reset and any earlier connection
        // ended before initializing.
        m_EventsToSend = new List<WifiJSON>();
        m_Wifi = FindObjectOfType<WifiDirectBase>();
        m_Wifi.terminate();
        StartCoroutine(WifiInitialize());
    }

    public IEnumerator WifiInitialize()
    {
        yield return StartCoroutine(Initialize());

        AdvertiseSelf();
        yield return StartCoroutine(Discover());
    }

    private IEnumerator Initialize()
    {
        yield return null;

        // Uses this GameObject's name, then polls once per frame with no timeout until the backend
        // reports ready.
        m_Wifi.initialize(name);

        while (!m_Wifi.isReady())
        {
            yield return null;
        }
    }

    private IEnumerator Discover()
    {
        yield return null;

        m_Wifi.discoverServices();
    }

    private void AdvertiseSelf()
    {
        Dictionary<string, string> record = new Dictionary<string, string>();
        Debug.Log(m_Wifi.GetDeviceName());
        record.Add("Name", m_Wifi.GetDeviceName());
        // broadcast service attributes with name of this device
        m_Wifi.broadcastService(Random.Range(0, 100000).ToString(), record);

        // Every device starts as server after advertising; ConnectToServer switches it to client.
        m_IsServer = true;
    }
}

[System.Serializable]
public class WifiJSON
{
    /// <summary>
    /// objectID and interfaceID select the receiver through RegisterManager, and data carries the
    /// event's JSON payload.
    /// </summary>
    public int objectID;
    public int interfaceID;
    public ActionType eventType;
    public string data;
}
