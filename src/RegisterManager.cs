/*
 * Gives every scene object that carries InteractableObject components a number, and gives copies
 * made at runtime by instance creators numbers of their own, so that a saved world can find the
 * same objects and components again. Awake stores the single instance and calls Find, which
 * numbers scene objects 0, 1, 2 and so on and gives each creator a base of 100000, 200000 and so
 * on. Start then has SaveManager load, so numbering is finished before any load. Every lookup
 * searches scene objects first, then each creator's copies in order, and the static methods
 * forward to m_Instance, so they need Awake to have run.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class RegisterManager : MonoBehaviour
{
	public	static		RegisterManager			m_Instance = null;
			[HideInInspector]
	public	List<GameElement>					m_Elements;							// ID unswer are based on indexes


			static		bool					m_Initialized;

	private void Awake()
	{
		m_Instance = this;
		Find();
	}
	// Every object has been numbered in Awake; the saved world (or the default one) is put back before play.
	private void Start()
	{
		SaveManager.LoadData();
	}
	public static GameObject GetRegisteredObject( int key)
	{
		return m_Instance._GetRegisteredObject(key);
	}
	public static IDataLoader GetRegisteredInterface( int objectID, int interfaceID)
	{
		return m_Instance._GetRegisteredInterface( objectID, interfaceID);
	}

	public static int GetRegisteredObjectID( IDataLoader value)
	{
		return m_Instance._GetRegisteredObjectID( value);
	}
	public static int GetRegisteredInterfaceID( int objectID, IDataLoader i)
	{
		return m_Instance._GetRegisteredInterfaceID( objectID, i);
	}
	public static int GetRegisteredObjectID( GameObject value)
	{
		return m_Instance._GetRegisteredObjectID(value);
	}
	#region Dynamic Registers
	public	List<ObjectInstanceCreator>			m_InnactiveInstances = new List<ObjectInstanceCreator>();
			[HideInInspector]
	public	List<InstanceCreatorData>			m_Instances = new List<InstanceCreatorData>();

	
	public static List<GameElement> GetAllElements()
	{
		return m_Instance.m_Elements;
	}

	/// <summary>
	/// Returns the component's position in the element's list, the same index
	/// GetRegisteredInterface takes; -1 when the object number is unknown or the component is not
	/// in its list.
	/// </summary>
	public int _GetRegisteredInterfaceID( int objectID, IDataLoader inter)
	{
		GameElement e = m_Elements.FirstOrDefault( x => x.m_ID == objectID);
		if( e != null)
		{
			return e.m_Interface.IndexOf( inter);
		}
		for( int i = 0, imax = m_Instances.Count; i < imax; i++)
		{
			e = m_Instances[i].m_Elements.FirstOrDefault( x => x.m_ID == objectID);
			if( e != null)
			{
				return e.m_Interface.IndexOf( inter);
			}
		}

		return -1;
	}
	public GameObject _GetRegisteredObject( int key)
	{
		GameElement e = m_Elements.FirstOrDefault( x => x.m_ID == key);
		if( e != null)
		{
			return e.m_Object;
		}
		for( int i = 0, imax = m_Instances.Count; i < imax; i++)
		{
			e = m_Instances[i].m_Elements.FirstOrDefault( x => x.m_ID == key);
			if( e != null)
			{
				return e.m_Object;
			}
		}

		return null;
	}


	/// <summary>
	/// interfaceID is used directly as a list index, so it must be below the element's component
	/// count or the indexer throws; an unknown object number gives null.
	/// </summary>
	public IDataLoader _GetRegisteredInterface( int objectID, int interfaceID)
	{
		GameElement e = m_Elements.FirstOrDefault( x => x.m_ID == objectID);
		if( e != null)
		{
			return e.m_Interface[interfaceID];
		}
		for( int i = 0, imax = m_Instances.Count; i < imax; i++)
		{
			e = m_Instances[i].m_Elements.FirstOrDefault( x => x.m_ID == objectID);
			if( e != null)
			{
				return e.m_Interface[interfaceID];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Static objects are searched first, then each creator's copies; returns -1 if the interface is
	/// not registered.
	/// </summary>
	public int _GetRegisteredObjectID( IDataLoader value)
	{
		GameElement e = m_Elements.FirstOrDefault( x => x.m_Interface.Contains( value));
		if( e != null)
		{
			return e.m_ID;
		}
		for( int i = 0, imax = m_Instances.Count; i < imax; i++)
		{
			// Places kept empty for destroyed copies have no interfaces.
			e = m_Instances[i].m_Elements.FirstOrDefault( x => x.m_Interface != null && x.m_Interface.Contains( value));
			if( e != null)
			{
				return e.m_ID;
			}
		}
		return -1;
	}
	public int _GetRegisteredObjectID( GameObject value)
	{
		GameElement e = m_Elements.FirstOrDefault( x => x.m_Object == value);
		if( e != null)
		{
			return e.m_ID;
		}
		
		
		for( int i = 0, imax = m_Instances.Count; i < imax; i++)
		{
			e = m_Instances[i].m_Elements.FirstOrDefault( x => x.m_Object == value);
			if( e != null)
			{
				return e.m_ID;
			}
		}
		return -1;
	}

	public static List<InstanceCreatorData> GetRegisteredInstances()		{ return m_Instance.m_Instances;}


	public static int GetRegisteredInstanceID( ObjectInstanceCreator oic)
	{
		return m_Instance._GetRegisteredInstanceID( oic);
	}

	public static void AddNewInstance( ObjectInstanceCreator oic, GameObject instance, int objectID)
	{
		m_Instance._AddNewInstance( oic, instance, objectID);
	}

	/// <summary>
	/// Position of the creator's entry in m_Instances, or -1 when Find did not register that
	/// creator.
	/// </summary>
	public int _GetRegisteredInstanceID( ObjectInstanceCreator oic)
	{
		return m_Instances.IndexOf( m_Instances.FirstOrDefault( x => x.m_Parent == oic));
	}

	/// <summary>
	/// The creator must have been registered by Find; otherwise ici is null and AddInstance throws.
	/// </summary>
	public void _AddNewInstance( ObjectInstanceCreator oic, GameObject instance, int objectID)
	{
		InstanceCreatorData ici = m_Instances.FirstOrDefault( x => x.m_Parent == oic);
		ici.AddInstance( instance, objectID);
	}

	public static GameObject CreateNewInstance( int id)
	{
		return m_Instance._CreateNewInstance( id);
	}

	/// <summary>
	/// Reverses the number built in AddInstance: 205002 gives creator 200000, object 5 and copy
	/// index 2; places of copies destroyed before the save stay empty so the copy gets 205002 back.
	/// </summary>
	public GameObject _CreateNewInstance( int id)
	{
		InstanceCreatorData ici = m_Instances.FirstOrDefault( x => x.m_ID == (id / 100000) * 100000);
		// Instance creator element
		int objectID = (id % 100000) / 1000;
		// Pads with empty elements until Count equals the copy index (2 for 205002), so a copy
		// added next through AddInstance takes that index and gets its saved number back.
		while( ici.m_Elements.Count < id % 1000)
			ici.m_Elements.Add( new GameElement());
		return ici.m_Parent.CreateObject( objectID);
	}
	#endregion
	/// <summary>
	/// Scene objects are numbered by their position in the array FindObjectsOfType returns, so a
	/// save maps back only while that order stays the same between runs.
	/// </summary>
	public void Find()
	{
		// GroupBy on the GameObject keeps one component per object, so an object with several
		// InteractableObject components is numbered once.
		InteractableObject[] interactables = FindObjectsOfType<InteractableObject>().GroupBy( x => x.gameObject, ( key, group) => group.First()).ToArray();
		m_Elements = new List<GameElement>( interactables.Length);
		for( int i = 0; i < interactables.Length; i++)
		{
			GameElement element = new GameElement();
			element.m_ID = m_Elements.Count;
			// All InteractableObject components of the object in GetComponents order; the
			// component index stored in saves is a position in this list.
			element.m_Interface = System.Array.ConvertAll( interactables[i].GetComponents<InteractableObject>(), x => (IDataLoader)x).ToList();
			element.m_Object = interactables[i].gameObject;
			m_Elements.Add( element);
		}

		List<ObjectInstanceCreator> creators = FindObjectsOfType<ObjectInstanceCreator>().ToList();
		// FindObjectsOfType does not return inactive objects, so creators that start inactive are
		// listed by hand and appended after the found ones.
		creators.AddRange( m_InnactiveInstances);
		for( int i = 0; i < creators.Count; i++)
		{
			m_Instances.Add( new InstanceCreatorData( creators[i], (i + 1) * 100000));
		}
	}
}

/// <summary>
/// One registered object: its number, its GameObject and its components as IDataLoader; padding
/// elements made by _CreateNewInstance keep a null object and list.
/// </summary>
[System.Serializable]
public class GameElement
{
	public	int								m_ID;					// Element Loaded IDentifier, On reload this ID will redecciate the same Interface
	public	GameObject						m_Object;
	public	List<IDataLoader>				m_Interface;
}
/// <summary>
/// Copies made by one creator; m_Elements holds them by copy index, with empty places kept for
/// missing ones.
/// </summary>
[System.Serializable]
public class InstanceCreatorData
{
	public	int								m_ID;
	public	ObjectInstanceCreator			m_Parent;
	public	List<GameElement>				m_Elements = new List<GameElement>();

	public InstanceCreatorData( ObjectInstanceCreator creator, int id)
	{
		m_Parent	= creator;
		m_ID		= id;
	}

	/// <summary>
	/// The number is base + copy index + objectID × 1000: with base 200000, 5 elements already
	/// stored and objectID 3 it is 200000 + 5 + 3000 = 203005.
	/// </summary>
	public void AddInstance( GameObject g, int objectID)
	{
		GameElement element = new GameElement();
		element.m_ID = m_ID + m_Elements.Count + (objectID * 1000);
		element.m_Interface = System.Array.ConvertAll( g.GetComponents<InteractableObject>(), x => (IDataLoader)x).ToList();
		element.m_Object = g.gameObject;
		m_Elements.Add( element);
	}
}
