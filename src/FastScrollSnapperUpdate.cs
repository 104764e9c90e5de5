/*
 * At start, gives this object's standard and cut-out materials to every ScrollingSH found among
 * the child transforms returned by GOFinder.GetChildTransforms.
 */
using UnityEngine;

public class FastScrollSnapperUpdate : MonoBehaviour 
{
	public Material m_StandardMaterial;
	public Material m_CutOutMaterial;

	void Start () {
		Transform[] m_Kids = GOFinder.GetChildTransforms(transform);
		foreach(Transform m_Kid in m_Kids)
		{
				ScrollingSH m_Script = m_Kid.GetComponent<ScrollingSH>();
				if(m_Script!=null){
						m_Script.m_CutOutMaterial = m_CutOutMaterial;
						m_Script.m_StandardMaterial = m_StandardMaterial;
				}						
		}		
	}
	}
