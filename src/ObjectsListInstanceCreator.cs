using UnityEngine;

/// <summary>
/// Spawns the listed prefabs in turn, ignoring the requested index: with three prefabs the order is
/// 0, 1, 2, 0.
/// </summary>
public class ObjectsListInstanceCreator : ObjectInstanceCreator {
    /// <summary>
    /// Starts at −1 so that the first spawn uses index 0. An empty list still reaches index 0 and
    /// throws.
    /// </summary>
    int counter = -1;

    public override GameObject CreateObject(int id)
    {
        counter++;
        if(counter >= m_Instances.Count)
        {
            counter = 0;
        }

        return base.CreateObject(counter);
    }
}
