// One app of the cross-promotion list, read from the server's JSON; the field names are its keys.
[System.Serializable]
public class CrossPromoteData
{
    public string AppName;
    public string DownloadUrl;
    public string VideoUrl;
    public string IconURL;
    public string BackgroundUrl;
}
