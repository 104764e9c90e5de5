// The main scene's room: camera, input, floors and the interactive objects a user can try with typed touches.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Room
{
	// Floor i spans x -12..12 and y 12i..12i+10; the elevator shaft is its left 3 units.
	public const float FloorHeight = 12f;

	public static void Build()
	{
		List<GameObject> floors = new List<GameObject>();
		List<Rect> rects = new List<Rect>();
		for (int i = 0; i < 3; i++)
		{
			floors.Add(Make("Floor" + i, null, new Vector3(0f, i * FloorHeight, 0f)));
			rects.Add(new Rect(-12f, i * FloorHeight, 24f, 10f));
		}
		// Floor 0: ground with a pit at x 6.5..8.5 and a table; floors 1 and 2: plain ground.
		Solid("Ground", floors[0].transform, new Vector3(-1.25f, 0.5f, 0f), new Vector2(15.5f, 1f), LayerManager.Layers.Ground);
		Solid("Ground (2)", floors[0].transform, new Vector3(10.25f, 0.5f, 0f), new Vector2(3.5f, 1f), LayerManager.Layers.Ground);
		Solid("Table", floors[0].transform, new Vector3(3.5f, 2f, -1f), new Vector2(3f, 2f), LayerManager.Layers.GroundTable);
		Solid("Ground", floors[1].transform, new Vector3(1.5f, 0.5f, 0f), new Vector2(21f, 1f), LayerManager.Layers.Ground);
		Solid("Ground", floors[2].transform, new Vector3(1.5f, 0.5f, 0f), new Vector2(21f, 1f), LayerManager.Layers.Ground);

		GameObject cam = Make("Main Camera", null, new Vector3(0f, 5f, -50f));
		cam.tag = "MainCamera";
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 5f;
		cam.AddComponent<AudioListener>();
		CameraControll control = cam.AddComponent<CameraControll>();
		control.m_Camera = camera;
		control.m_MoveSpeed = Float(10f);
		control.m_SoftOffset = Float(1f);
		control.m_FloorRects = rects;
		control.m_FloorObjects = floors;
		control.m_SideXPositions = new[] { new Vector3(0f, -3f, 3f), new Vector3(0f, -3f, 3f), new Vector3(0f, -3f, 3f) };

		// Pressed objects stay touchable: a spawner stays pressed after handing its press to the copy it made.
		Make("Input", null, Vector3.zero).AddComponent<InputProcess>().m_MaskToProcess = (1 << (int)LayerManager.Layers.Default) | (1 << (int)LayerManager.Layers.Pressed);

		GameObject sound = Make("SoundManager", null, Vector3.zero);
		sound.AddComponent<AudioSource>();
		SoundManager sounds = sound.AddComponent<SoundManager>();
		sounds.m_AudioShot = Make("AudioShot", sound.transform, Vector3.zero);
		sounds.m_AudioShot.AddComponent<AudioSource>();
		sounds.m_Parameters = ScriptableObject.CreateInstance<DataSoundManager>();
		Sounds(sounds.m_Parameters.m_Pick, typeof(PickSounds));
		Sounds(sounds.m_Parameters.m_Drop, typeof(DropSounds));
		Sounds(sounds.m_Parameters.m_Castle, typeof(CastleSounds));
		Sounds(sounds.m_Parameters.m_CastleF1, typeof(CastleSounds.Floor1));
		Sounds(sounds.m_Parameters.m_CastleF2, typeof(CastleSounds.Floor2));
		Sounds(sounds.m_Parameters.m_CastleF3, typeof(CastleSounds.Floor3));

		GameObject particles = Make("ParticleManager", null, Vector3.zero);
		ParticleManager effects = particles.AddComponent<ParticleManager>();
		effects.m_Parameters = ScriptableObject.CreateInstance<DataParticleManager>();
		foreach (ParticleType type in Enum.GetValues(typeof(ParticleType)))
		{
			if (type == ParticleType.Null) continue;
			GameObject effect = Make(type.ToString(), particles.transform, Vector3.zero);
			effect.AddComponent<ParticleSystem>();
			effects.m_Parameters.m_Particles.Add(new EffectData { m_EffectType = type, m_Prefab = effect });
		}

		Make("RegisterManager", null, Vector3.zero).AddComponent<RegisterManager>();
		Make("CharRepositioning", null, Vector3.zero).AddComponent<CharRepositioning>();

		// A box that falls onto the table at start; it can be dragged anywhere inside its border.
		GameObject box = Make("Box", floors[0].transform, new Vector3(3.5f, 6f, 0f));
		box.AddComponent<BoxCollider2D>();
		box.AddComponent<Rigidbody2D>();
		ObjectBottom bottom = box.AddComponent<ObjectBottom>();
		bottom.m_Center = new Vector3(0f, -0.5f, 0f);
		bottom.m_Width = 0.8f;
		DataGravityObject data = ScriptableObject.CreateInstance<DataGravityObject>();
		data.m_FallOnStart = true;
		data.m_Mask = (1 << (int)LayerManager.Layers.Ground) | (1 << (int)LayerManager.Layers.GroundTable);
		data.m_LimitBorder = true;
		data.m_MinXY = new Vector2(-11f, 1.5f);
		data.m_MaxXY = new Vector2(10f, 8f);
		box.AddComponent<GravityObject>().m_ParameterObject = data;

		// The elevator: the car "Liftas" rides the shaft at x -12..-9.
		GameObject elevatorRoot = Make("Elevator", null, new Vector3(-10.5f, 0f, 0f));
		Elevator elevator = elevatorRoot.AddComponent<Elevator>();
		GameObject car = Solid("Liftas", elevatorRoot.transform, new Vector3(0f, 1f, 0f), new Vector2(3f, 1f), LayerManager.Layers.Ground);
		car.GetComponent<BoxCollider2D>().offset = new Vector2(0f, -0.5f);
		elevator.m_ElevatorCollider = car.AddComponent<TweenLocalPosition>();
		elevator.m_ElevatorCollider.duration = 2f;
		elevator.m_ElevatorCollider.enabled = false;
		elevator.m_ElevatorFloorPosition = new List<float> { 1f, 1f + FloorHeight, 1f + 2f * FloorHeight };
		GameObject chain = Make("Chain", elevatorRoot.transform, new Vector3(0f, 30f, 1f));
		chain.AddComponent<SpriteRenderer>().material = new Material(Shader.Find("Sprites/Default"));
		TweenUVOffset chainTween = chain.AddComponent<TweenUVOffset>();
		chainTween.duration = 2f;
		chainTween.enabled = false;
		elevator.m_Chains.Add(chainTween);
		// Each floor has a button per floor on the wall beside the shaft.
		for (int f = 0; f < 3; f++)
			for (int i = 0; i < 3; i++)
			{
				GameObject button = Make("ElevatorButton" + (i + 1), floors[f].transform, new Vector3(-8.6f, 3f + 0.7f * i, -1f));
				button.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
				button.AddComponent<ElevatorButton>().m_FloorNumber = i;
				Make("Idle", button.transform, Vector3.zero).AddComponent<SpriteRenderer>();
			}

		// Floor 0 also holds the snapping corner and the character; floor 1 the food and drinks.
		RoomSnapping.Build(floors[0].transform);
		RoomCharacters.Build(floors[0].transform);
		RoomFood.Build(floors[1].transform);
	}

	static GameObject Make(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = localPosition;
		return go;
	}

	static GameObject Solid(string name, Transform parent, Vector3 localPosition, Vector2 size, LayerManager.Layers layer)
	{
		GameObject go = Make(name, parent, localPosition);
		go.AddComponent<BoxCollider2D>().size = size;
		LayerManager.SetLayer(go, layer);
		return go;
	}

	static DataFloatField Float(float value)
	{
		DataFloatField field = ScriptableObject.CreateInstance<DataFloatField>();
		field.m_Float = value;
		return field;
	}

	// A one-second placeholder clip for every key of a sound list, the silent "_Null" keys left out.
	static void Sounds(List<CustomSound2> list, Type keys)
	{
		foreach (FieldInfo field in keys.GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			string key = (string)field.GetValue(null);
			if (!key.EndsWith("_Null"))
				list.Add(new CustomSound2 { m_SoundEnum = key, m_AudioClip = AudioClip.Create(key, 44100, 1, 44100, false) });
		}
	}
}
