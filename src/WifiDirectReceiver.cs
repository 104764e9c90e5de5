using UnityEngine;

// The plug-in calls back on its own object; the connection and each message go on to WifiDirectManager.
public class WifiDirectReceiver : WifiDirectBase
{
    public override void onConnect()
    {
        WifiDirectManager.OnConnected();
    }

    public override void onMessage(string message)
    {
        WifiDirectManager.OnMessageReceived(message);
    }
}
