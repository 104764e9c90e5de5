/*
 * Spawns copies of listed prefabs when pressed and hands the press on to the new copy, so the user
 * immediately drags the copy instead of the creator. Each copy is started, given to an optional
 * ObjectInstanceLimiter on the same object, and registered with its prefab index. For network
 * sync, a Down carries the pointer position, and receivers spawn at that position.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public class ObjectInstanceCreator : InteractableObject
{
    public List<GameObject> m_Instances = new List<GameObject>();
    public bool m_ResetRotation;
    protected ObjectInstanceLimiter m_Limiter;
    private float3 m_CreatePosition;

    public override void Start()
    {
        base.Start();
        if (m_Limiter == null)
            m_Limiter = transform.GetComponent<ObjectInstanceLimiter>();
    }
    /// <summary>
    /// The coroutine overload is chosen because of the explicit index; it spawns the prefab at
    /// index 0.
    /// </summary>
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        StartCoroutine(CreateInstance(mousePosition, 0));
    }

    protected virtual void CreateInstance(Vector3 mousePosition)
    {
        var g = CreateObject(0);
        InputProcess.ForceObjectDown(mousePosition, g);
    }

    public virtual GameObject CreateObject(int id)
    {
        return CreateObject(m_Instances[id]);
    }

    protected virtual IEnumerator CreateInstance(Vector3 position, int index = 0) {
        var g = CreateObject(index);
        InputProcess.ForceObjectDown(position, g);

        yield return null;
    }

    public virtual GameObject CreateObject(GameObject g)
    {
        // The copy starts at the creator's position and rotation. Renaming it to the prefab's name
        // drops Unity's "(Clone)" suffix.
        var obj = Instantiate(g, gameObject.transform.position, gameObject.transform.rotation);
        obj.name = g.name;
        obj.SetActive(true);
        // Start is called by hand so the copy's interactables are set up before ForceObjectDown
        // presses it in the same frame.
        obj.GetComponents<InteractableObject>().ToList().ForEach(x => x.Start());

        if (m_Limiter != null)
            m_Limiter.AddInstance(obj);

        // The index is −1 when the given prefab is not in m_Instances.
        RegisterManager.AddNewInstance(this, obj, m_Instances.IndexOf(g));
        return obj;
    }

    /// <summary>
    /// Does not call the base, so a remote Down spawns an instance without changing this creator's
    /// pressed state or running its Down callbacks.
    /// </summary>
    public override void OnActionDownReceived()
    {
        CreateInstance((Vector3)m_CreatePosition);
    }

    public override void SendCustomData(ActionType type, Vector3 mousePos)
    {
        if (type == ActionType.Down)
        {
            m_CreatePosition = (float3)mousePos;
            m_NetworkData.data = JsonConvert.SerializeObject(m_CreatePosition);
        }
    }

    public override void CollectReceivedData(ActionType type, string data)
    {
        if (type == ActionType.Down)
            m_CreatePosition = JsonConvert.DeserializeObject<float3>(data);
    }
}
