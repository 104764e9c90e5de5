// The main scene's room: camera, input, floors and the interactive objects a user can try with typed touches.
using UnityEngine;

public static class Room
{
    public static void Build()
    {
    }
}
