// The room's snapping corner: a shelf with two places, a cup on the table to put on it, a basket that hands out
// apples and a bin between the table and the pit.
using System.Collections.Generic;
using UnityEngine;

public static class RoomSnapping
{
	public static void Build(Transform room)
	{
		Item("Cup", room, new Vector3(4.6f, 3.25f, 0f));

		GameObject shelf = Make("Shelf", room, new Vector3(-3.5f, 5.5f, 0f));
		Area(shelf, new Vector2(2f, 1f));
		DataSnapperHolder shelfData = ScriptableObject.CreateInstance<DataSnapperHolder>();
		shelfData.m_CanOrder = false;
		shelfData.m_Effect = ParticleType.MagicDust;
		shelfData.m_Offsets = new List<Vector3> { new Vector3(-0.5f, 0f, -1f), new Vector3(0.5f, 0f, -1f) };
		shelfData.m_SnapNames = new List<string> { "Cup", "Apple" };
		shelf.AddComponent<SnapperHolder>().m_ParameterObject = shelfData;

		// The apple template stays inactive; the basket hands out active copies of it.
		GameObject basket = Make("AppleBasket", room, new Vector3(-3.5f, 1.5f, 0f));
		basket.AddComponent<BoxCollider2D>();
		GameObject apple = Item("Apple", basket.transform, Vector3.zero);
		apple.SetActive(false);
		basket.AddComponent<ObjectInstanceCreator>().m_Instances.Add(apple);

		GameObject bin = Make("TrashCan", room, new Vector3(5.75f, 1.75f, 0f));
		Area(bin, new Vector2(1.2f, 1.5f));
		Make("MoveStart", bin.transform, new Vector3(0f, 1.2f, 0f));
		Make("MoveEnd", bin.transform, new Vector3(0f, -0.2f, 0f));
		// The can is squashed at once and eases back to its own scale.
		bin.AddComponent<TrashCan>().m_ScaleCurve = AnimationCurve.EaseInOut(0f, 1f, 1f, 0f);
	}

	// A draggable item that falls to the ground or the table and snaps into holders that take its name.
	public static GameObject Item(string name, Transform parent, Vector3 localPosition)
	{
		GameObject item = Make(name, parent, localPosition);
		item.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
		item.AddComponent<Rigidbody2D>();
		ObjectBottom bottom = item.AddComponent<ObjectBottom>();
		bottom.m_Center = new Vector3(0f, -0.25f, 0f);
		bottom.m_Width = 0.4f;
		DataGravityObject fall = ScriptableObject.CreateInstance<DataGravityObject>();
		fall.m_Mask = (1 << (int)LayerManager.Layers.Ground) | (1 << (int)LayerManager.Layers.GroundTable);
		item.AddComponent<GravityObject>().m_ParameterObject = fall;
		item.AddComponent<Snapper>().m_ParameterObject = ScriptableObject.CreateInstance<DataSnapper>();
		return item;
	}

	static void Area(GameObject go, Vector2 size)
	{
		BoxCollider2D area = go.AddComponent<BoxCollider2D>();
		area.size = size;
		area.isTrigger = true;
	}

	static GameObject Make(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = localPosition;
		return go;
	}
}
