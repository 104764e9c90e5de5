/*
 * Loading screen: loads the scene named Scene in the background and drives a material's _Alpha
 * from 0 to 1 with load progress.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
    public Renderer m_Progress;

    private void Start()
    {
        StartCoroutine(AsynchronousLoad("Scene"));
    }

    private System.Collections.IEnumerator AsynchronousLoad(string scene)
    {
        yield return null;
        AsyncOperation ao = SceneManager.LoadSceneAsync(scene);
        // While activation is held, Unity stops progress at 0.9.
        ao.allowSceneActivation = false;
        while (!ao.isDone)
        {
            // Divides by 0.9 to map the held range onto 0 to 1; for example, 0.45 becomes 0.5.
            float progress = Mathf.Clamp01(ao.progress / 0.9f);
            Debug.Log("Loading progress: " + (progress * 100f) + "%");
            m_Progress.sharedMaterial.SetFloat("_Alpha", progress);
            if (Mathf.Approximately(ao.progress, 0.9f))
            {
                ao.allowSceneActivation = true;
            }
            yield return null;
        }
    }
}
