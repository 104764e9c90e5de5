/*
 * Serializable holder classes, each wrapping one bool, float or int value or a list of ints. The
 * parameterless constructors yield false or 0, and the list starts empty rather than null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BoolVariable
{
    public bool m_BoolValue = false;

    public BoolVariable()
    {
        m_BoolValue = false;

    }

    public BoolVariable(bool value){
        m_BoolValue = value;
    }
}

[Serializable]
public class FloatVariable
{
    public float m_FloatValue;

    public FloatVariable()
    {
        m_FloatValue = 0;
    }

    public FloatVariable(float value)
    {
        m_FloatValue = value;
    }
}

[Serializable]
public class IntVariable
{
    public int m_IntValue;

    public IntVariable()
    {
        m_IntValue = 0;
    }

    public IntVariable(int value)
    {
        m_IntValue = value;
    }
}

[Serializable]
public class IntListVariable
{
    /// <summary>
    /// Initialized here so that a newly constructed instance never holds a null list.
    /// </summary>
    public List<int> m_IntListValue = new List<int>();
}
