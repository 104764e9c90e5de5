/*
 * Keeps a shared registry of characters and, on request, spreads apart those on the current floor
 * whose depths are too close. RegisterCharacter fills the static list, and Awake empties both
 * lists. RepositionCharacters rebuilds the filtered, sorted working list through
 * AddSortingCharacters, then nudges characters back along z until no adjacent pair is within 0.12.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharRepositioning: MainComponent
{
	public static List<CharacterBase> m_SortingCharacterList = new List<CharacterBase>();
	public static List<CharacterBase> m_Characters = new List<CharacterBase>();

	private void Awake()
	{
		m_Characters.Clear();
		m_SortingCharacterList.Clear();
	}

	public static void RegisterCharacter(CharacterBase c)
	{
		m_Characters.Add(c);
	}

	public static void RepositionCharacters()
	{
		AddSortingCharacters();

		// The list is sorted by z, highest first. After each push, the loop restarts from index 0
		// (i = -1 is followed by i++). Each push moves a character back by 0.07.
		for (int i = 0; i < m_SortingCharacterList.Count - 1; i++)
		{
			// Example: two characters both at z 1.0. The second goes to 0.93, the scan restarts,
			// and it goes to 0.86, where the gap of 0.14 stops the pushing.
			if (Mathf.Abs(m_SortingCharacterList[i].transform.position.z - m_SortingCharacterList[i + 1].transform.position.z) < 0.12f)
			{
				m_SortingCharacterList[i + 1].transform.position -= new Vector3 (0, 0, 0.07f);

				i = -1;
			}
		}
	}

	private static void AddSortingCharacters()
	{
		m_SortingCharacterList.Clear();
		
		for (int i = 0; i < m_Characters.Count; i++)
		{
			// Unity's == null also catches characters that were destroyed but are still in the
			// list.
			if(m_Characters[i] == null)
				continue;
			if (m_Characters[i].m_Floor != CameraControll.CallGetCurrentFloor())
				continue;
			if(m_Characters[i] is CharacterInGUI && (m_Characters[i] as CharacterInGUI).m_InGUI)
				continue;
			if (m_Characters[i].GetComponent<Snapper>() == null)
				continue;
			if (m_Characters[i].GetComponent<Snapper>().m_Parent != null)
				continue;
			
			m_SortingCharacterList.Add(m_Characters[i]);
		}

		m_SortingCharacterList.Sort((x1,x2) => x2.transform.position.z.CompareTo(x1.transform.position.z));

	}
}
