/*
 * Parameterless callback delegate types, and a struct pairing one action with a float distance.
 */
using UnityEngine;

public struct ActionAndDistance
{
    public ActionDelegate m_Action;
    public float m_Distance;
}

public delegate void ActionDelegate();

public delegate bool UpdateActionDelegate();

public delegate object ComponentDelegate();

public delegate void UnlockDelegate();
