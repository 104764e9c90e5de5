/*
 * Holder settings with an added facial expression type for character holders.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Snapper Holder Data", menuName = "GamePlay/Snappers/Snapper Holder Character", order = 1)]
public class DataSnapperHolderCharacter : DataSnapperHolder
{
    public ExpressionType m_Emotion;
}
