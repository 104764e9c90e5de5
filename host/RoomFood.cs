// The room's food and drinks: an apple to feed, a character whose mouth eats and drinks, and a full jug of juice
// to pour into an empty mug or a mouth. Built for an empty floor with its ground top at local y 1.
using UnityEngine;

public static class RoomFood
{
	public static void Build(Transform room)
	{
		GameObject apple = Item("Apple", room, new Vector3(-3f, 1.5f, 0f), new Vector2(0.5f, 0.5f));
		apple.tag = "Food";
		apple.AddComponent<FoodColor>().m_Color = new Color(0.9f, 0.1f, 0.1f, 1f);
		apple.AddComponent<GravityObject>().m_ParameterObject = Fall(ScriptableObject.CreateInstance<DataGravityObject>());

		// The character's mouth eats (its rig's MouthEater) and drinks: pouring makes it drink, nothing fills.
		Character princess = RoomCharacters.BuildCharacter("Princess", room, new Vector3(0f, 1.5f, 0f));
		DrinkerMouth mouth = princess.transform.Find("Body1/Spine1/Spine2/Spine3/Head 1/Mouth").gameObject.AddComponent<DrinkerMouth>();
		mouth.m_DrinkerType = LiquidDrinkerType.Char;
		DataLiquidContainerVisual drinks = Liquid(1f, 0f, 0f);
		drinks.m_CanOrder = false;
		mouth.m_ParameterObject = drinks;

		LiquidContainerVisual jug = Container("Jug", room, new Vector3(2.5f, 1.5f, 0f), new Vector2(0.5f, 0.6f), Liquid(1f, -0.3f, 0.3f));
		jug.m_LiquidValue.m_FloatValue = 1f;
		jug.m_LiquidColor = new Color(1f, 0.6f, 0.1f, 1f);
		Container("Mug", room, new Vector3(3.5f, 1.5f, 0f), new Vector2(0.4f, 0.4f), Liquid(0.5f, -0.2f, 0.2f));
	}

	// A container that pours and is poured into; its "Liquid" child shows the level. Its own component comes before
	// the drag so that a release ends the pour while the container still counts as pressed.
	static LiquidContainerVisual Container(string name, Transform room, Vector3 localPosition, Vector2 size, DataLiquidContainerVisual data)
	{
		GameObject go = Item(name, room, localPosition, size);
		go.GetComponent<BoxCollider2D>().isTrigger = true;
		GameObject liquid = new GameObject("Liquid");
		liquid.transform.SetParent(go.transform, false);
		liquid.AddComponent<SpriteRenderer>();
		LiquidContainerVisual container = go.AddComponent<LiquidContainerVisual>();
		container.m_ParameterObject = data;
		go.AddComponent<GravityObject>().m_ParameterObject = Fall(ScriptableObject.CreateInstance<DataGravityObject>());
		return container;
	}

	static DataLiquidContainerVisual Liquid(float max, float minY, float maxY)
	{
		DataLiquidContainerVisual data = ScriptableObject.CreateInstance<DataLiquidContainerVisual>();
		data.m_MaxValue = max;
		data.m_CanRecieveWater = data.m_CanGiveWater = data.m_CanTakeWater = data.m_CanSpillWater = true;
		data.m_RotateToTarget = true;
		data.m_Type = LiquidType.Food;
		if (maxY > minY)
			data.m_LiquidLayers.Add(new LiquidLayer { name = "Liquid", MinY = minY, MaxY = maxY });
		return data;
	}

	// A draggable body: sprite, collider, rigidbody and bottom; the caller adds what drags and reacts.
	public static GameObject Item(string name, Transform parent, Vector3 localPosition, Vector2 size)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = localPosition;
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider2D>().size = size;
		go.AddComponent<Rigidbody2D>();
		ObjectBottom bottom = go.AddComponent<ObjectBottom>();
		bottom.m_Center = new Vector3(0f, -size.y / 2f, 0f);
		bottom.m_Width = size.x;
		return go;
	}

	public static DataGravityObject Fall(DataGravityObject data)
	{
		data.m_FallOnStart = true;
		data.m_Mask = (1 << (int)LayerManager.Layers.Ground) | (1 << (int)LayerManager.Layers.GroundTable);
		return data;
	}
}
