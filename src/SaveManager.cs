/*
 * Saves and restores, as JSON, the state of everything RegisterManager has numbered. GetData
 * records the camera floor and position, then for each live scene object and each live copy its
 * number, an optional position and one state string per component in list order. Save writes that
 * to LevelData.dat under Application.persistentDataPath. LoadData reads that file or, when it does
 * not exist, the LevelData text asset from Resources. It then restores the camera, recreates
 * missing copies, calls PreApplyState on every saved scene component, and only then applies
 * positions and states, scene objects before copies.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SaveManager : MonoBehaviour
{
	/// <summary>
	/// Last data saved or loaded; replaced on each Save and LoadData.
	/// </summary>
	public	static		SaveData					m_Data;
	public static void Save()
	{
		m_Data = GetData();
		File.WriteAllText( Application.persistentDataPath + "/LevelData.dat", JsonUtility.ToJson( m_Data));
	}

	public static SaveData GetData()
	{
		SaveData data = new SaveData();
		data.m_ObjectData 		= new List<GameElementData>();
		data.m_InstanceData 	= new List<GameElementData>();
		data.m_Floor 			= CameraControll.CallGetCurrentFloor();
		data.m_CameraPosition 	= CameraControll.CallGetCamera().transform.position;

		List<GameElement> elements = RegisterManager.GetAllElements();

		for( int i = 0, imax = elements.Count; i < imax; i++)
		{
			// Destroyed objects compare equal to null in Unity and are left out of the save.
			if( elements[i].m_Object == null)
			{
				continue;
			}

			GameElementData e = new GameElementData();
			e.id = elements[i].m_ID;
			for( int j = 0; j < elements[i].m_Interface.Count; j++)
			{
				// A scene object's position is stored only if one of its components asks for it;
				// otherwise p is left unset.
				if( elements[i].m_Interface[j].SavePosition())
				{
					e.p = elements[i].m_Object.transform.position;
				}
				// One string per component, in list order, so index j on load is the component's
				// index in RegisterManager.
				e.o.Add( elements[i].m_Interface[j].GetState());
			}
			data.m_ObjectData.Add( e);
		}

		List<InstanceCreatorData> instances = RegisterManager.GetRegisteredInstances();
		for( int i = 0; i < instances.Count; i++)
		{
			for( int j = 0; j < instances[i].m_Elements.Count; j++)
			{
				if( instances[i].m_Elements[j].m_Object == null)
				{
					continue;
				}

				GameElementData e = new GameElementData();
				e.id = instances[i].m_Elements[j].m_ID;
				e.p = instances[i].m_Elements[j].m_Object.transform.position;
				for( int k = 0; k < instances[i].m_Elements[j].m_Interface.Count; k++)
				{
					e.o.Add( instances[i].m_Elements[j].m_Interface[k].GetState());
				}
				data.m_InstanceData.Add( e);
			}
		}
		return data;
	}

	public static void LoadData()
	{
		if( File.Exists( Application.persistentDataPath + "/LevelData.dat"))
		{
			LoadData( File.ReadAllText( Application.persistentDataPath + "/LevelData.dat"));
		}
		else
		{
			// Fallback when nothing has been saved yet: the default world kept as a Resources text
			// asset.
			TextAsset text = Resources.Load( "LevelData", typeof( TextAsset)) as TextAsset;
			Debug.Log( text.text);
			LoadData( text.text);
		}
	}


	public static void LoadData( string data)
	{
		m_Data = JsonUtility.FromJson <SaveData>( data);

		// Load the camera Position and Floor
		CameraControll.CallSwitchFloorFast( m_Data.m_Floor);
		CameraControll.CallGetCamera().transform.position = m_Data.m_CameraPosition;
		//Load Instances
		for( int i = 0; i < m_Data.m_InstanceData.Count; i++)
		{
			// Missing copies are recreated first, as holders' states name them; later passes find
			// them by saved number, so recreated copies must end up with the numbers they were saved
			// under.
			if( RegisterManager.GetRegisteredObject( m_Data.m_InstanceData[i].id) == null)
			{
				RegisterManager.CreateNewInstance( m_Data.m_InstanceData[i].id);
			}
		}

		// Apply the pre-loaded state for all IDataLoader

		for( int i = 0; i < m_Data.m_ObjectData.Count; i++)
		{
			for( int j = 0; j < m_Data.m_ObjectData[i].o.Count; j++)
			{
				// Every saved scene component gets PreApplyState before any component gets its
				// state in the next pass.
				IDataLoader inter = RegisterManager.GetRegisteredInterface( m_Data.m_ObjectData[i].id, j);
				inter.PreApplyState();
			}
		}

		// Load the Position and Object state data
		for( int i = 0; i < m_Data.m_ObjectData.Count; i++)
		{
			// A zero position means none was saved, so an object saved exactly at the origin is
			// not moved.
			if( float3.IsZero( m_Data.m_ObjectData[i].p) == false)
			{
				RegisterManager.GetRegisteredObject( m_Data.m_ObjectData[i].id).transform.position = m_Data.m_ObjectData[i].p;
			}

			for( int j = 0; j < m_Data.m_ObjectData[i].o.Count; j++)
			{
				IDataLoader inter = RegisterManager.GetRegisteredInterface( m_Data.m_ObjectData[i].id, j);
				string values = m_Data.m_ObjectData[i].o[j];
				// Empty state strings are skipped for scene objects; the copy pass below applies
				// every string.
				if( string.IsNullOrEmpty( values) == false)
				{
					inter.ApplyState( values);
				}
			}
		}

		// Load the Position and Object state data
		for( int i = 0; i < m_Data.m_InstanceData.Count; i++)
		{
			// Copies are looked up by their saved number, which the recreation pass above must
			// have restored.
			RegisterManager.GetRegisteredObject( m_Data.m_InstanceData[i].id).transform.position = m_Data.m_InstanceData[i].p;

			for( int j = 0; j < m_Data.m_InstanceData[i].o.Count; j++)
			{
				IDataLoader inter = RegisterManager.GetRegisteredInterface( m_Data.m_InstanceData[i].id, j);
				string values = m_Data.m_InstanceData[i].o[j];
				inter.ApplyState( values);
			}
		}
	}
}

[System.Serializable]
public class SaveData
{
	public	int						m_Floor;
	public	float3					m_CameraPosition;

	public	List<GameElementData>	m_ObjectData;
	public	List<GameElementData>	m_InstanceData;
	public SaveData()
	{
	}
}
[System.Serializable]
public class InterfaceData
{
	public	int						id;
	public	string					d;
	public	InterfaceData( int i, string data)
	{
		id = i;
		d = data;
	}
}
[System.Serializable]
public class GameElementData
{
	public	int						id;
	public	float3					p;
	public	List<string>			o = new List<string>();
}
/// <summary>
/// Serializable three-component position kept as doubles; conversion from Vector3 cuts each value
/// to three decimals toward zero, and conversion to Vector3 turns null into the zero vector.
/// </summary>
[System.Serializable]
public class float3
{
	public	double					x, y, z;

	public float3()		{}
	public float3( Vector3 v)
	{
		x = Truncate(v.x, 3);
		y = Truncate(v.y, 3);
		z = Truncate(v.z, 3);
	}
	/// <summary>
	/// Unlike the Vector3 constructor, stores the values without truncating.
	/// </summary>
	public float3( float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static implicit operator float3( Vector3 v)
	{
		return new float3( v);
	}
	public static implicit operator Vector3( float3 v)
	{
		if( v == null)
		{
			return new Vector3( 0, 0, 0);
		}
		return new Vector3( (float)v.x, (float)v.y, (float)v.z);
	}
	/// <summary>
	/// Cuts toward zero instead of rounding: 1.23456 gives 1.234 and -1.23456 gives -1.234.
	/// </summary>
	public double Truncate( double value, int digits)
	{
    	double mult = System.Math.Pow(10.0, digits);
    	return System.Math.Truncate(mult * value) / mult;
	}

	public static bool IsZero( float3 value)
	{
		return value.x == 0 && value.y == 0 && value.z == 0;
	}
	public override string ToString()
	{
		return string.Format(  "float3({0}, {1}, {2})", x, y, z);
	}
}
