/// <summary>
/// Contract for exporting state as a string, reapplying it from JSON, and sending or receiving
/// events.
/// </summary>
public interface IDataLoader
{
    string GetState();
    bool SavePosition();
    void PreApplyState();
    void ApplyState(string json);
    void SendEvent(ActionType type, UnityEngine.Vector3 mousePos);
    void ReceiveEvent(WifiJSON wj);
}
