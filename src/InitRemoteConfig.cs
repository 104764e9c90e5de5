using System;
using System.Collections;
using System.Threading.Tasks;
using UnityEngine;
using Firebase.RemoteConfig;

/// <summary>
/// Fetches and activates Firebase Remote Config once at start, then tells the subscribers whether
/// the fetch brought new values. The wait runs in a coroutine, so they are called on the main
/// thread.
/// </summary>
public class InitRemoteConfig : MonoBehaviour
{
    public static event Action<bool> m_OnDataFetched;

    private IEnumerator Start()
    {
        // A zero cache expiration asks the server every launch instead of reusing a cached fetch.
        Task fetch = FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);
        while (!fetch.IsCompleted)
        {
            yield return null;
        }
        // A failed fetch activates nothing, so the subscribers keep the values already active.
        bool newValues = fetch.Status == TaskStatus.RanToCompletion && FirebaseRemoteConfig.ActivateFetched();
        if (m_OnDataFetched != null)
        {
            m_OnDataFetched(newValues);
        }
    }
}
