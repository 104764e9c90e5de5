/*
 * Drives the game's small tool components through the engine: each test builds objects, either
 * inside the main scene through Load or on their own, then feeds touches, steps or runs engine
 * time, and asserts on the resulting state. Load clears the errors logged while the room is built,
 * so each test's final empty-errors check covers only what happened after the room was built. The
 * static position and the two helpers at the end share the scene setup and sprite construction.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ToolsTests : GameTest
{
	[Fact]
	public void TapPlaysTheSoundAndTheAnimationAndShowsTheObjectForItsTime()
	{
		GameObject drum = null, flag = null;
		Load(room =>
		{
			drum = Make("Drum", room, Front);
			drum.AddComponent<BoxCollider2D>();
			drum.AddComponent<AudioSource>();
			drum.AddComponent<SoundOnClick>().m_Sounds = new[] { AudioClip.Create("Drum", 44100, 1, 44100, false) };
			Animation animation = drum.AddComponent<Animation>();
			animation.clip = new AnimationClip { name = "Beat", length = 1f };
			drum.AddComponent<PlayAnimationOnDown>().m_Animation = animation;
			flag = Make("Flag", room, new Vector3(-4f, 7f, 0f));
			flag.SetActive(false);
			EnableObjectOnClick show = drum.AddComponent<EnableObjectOnClick>();
			show.m_Target = flag;
			show.m_DeactivateTime = 2f;
		});

		// A Began then an Ended touch at the drum make one tap; the sound, the animation and the
		// shown flag are all checked after both phases.
		Touch(drum.transform.position, TouchPhase.Began);
		Touch(drum.transform.position, TouchPhase.Ended);

		AudioSource audio = drum.GetComponent<AudioSource>();
		Assert.True(audio.isPlaying);
		Assert.Equal("Drum", audio.clip.name);
		Assert.True(drum.GetComponent<Animation>().IsPlaying("Beat"));
		Assert.True(flag.activeSelf);
		// With a 2 second deactivate time, 2.1 seconds of engine time puts this check just past
		// the deadline.
		Engine.Run(2.1f);
		Assert.False(flag.activeSelf);
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void AClipEventPlaysTheSoundNamedByItsText()
	{
		Animation animation = null;
		Load(room =>
		{
			GameObject bell = Make("Bell", room, Front);
			bell.AddComponent<PlaySound>();
			animation = bell.AddComponent<Animation>();
			animation.clip = new AnimationClip { name = "Ring", length = 1f };
			// The event at 0.5 s of the 1 s clip calls PlaySoundEffect with DropSounds.Metal as
			// its text; the bell gets no AudioSource of its own, so the assertion searches every
			// AudioSource in the scene.
			animation.clip.AddEvent(new AnimationEvent { functionName = "PlaySoundEffect", stringParameter = DropSounds.Metal, time = 0.5f });
		});

		animation.Play();
		// 0.6 s runs just past the event's 0.5 s time.
		Engine.Run(0.6f);

		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip.name == DropSounds.Metal);
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void ShowFpsLabelsTheFramesTimeAndRate()
	{
		// No scene is loaded, and the delta time is set directly so the label is predictable: 1/60
		// s is 16.67 ms, shown to one decimal as 16.7, and its inverse is 60 fps.
		new GameObject("FPS").AddComponent<ShowFPS>().m_DeltaTime = 1f / 60f;

		Engine.Step();

		Assert.Equal("16.7 ms (60 fps)", GUI.lastLabel);
	}

	[Fact]
	public void SpritesUnderTheOptimizerBecomeMeshesOfTheSameColourSharingOneMaterialPerTexture()
	{
		Material source = new Material(Shader.Find("Sprites/Default"));
		new GameObject("SpriteOptimizationManager").AddComponent<SpriteOptimizationManager>().m_SourceMaterial = source;
		Texture2D texture = new Texture2D(64, 32) { name = "Wall" };
		Sprite sprite = Sprite.Create(texture, new Rect(0, 0, 64, 32), new Vector2(.5f, .5f), 100);
		Transform root = new GameObject("Castle").AddComponent<SpriteToMeshOptimization>().transform;
		SpriteRenderer red = Sprite2D("Red", root, new Vector3(1f, 2f, 0f), sprite, Color.red);
		// A negative x scale on the parent; after optimizing, the mesh has a unit scale and a 180
		// degree y rotation instead, as asserted below.
		red.transform.localScale = new Vector3(-1f, 1f, 1f);
		// Blue is nested under Red, so the optimizer must reach grandchildren, not only direct
		// children of the root.
		Sprite2D("Blue", red.transform, Vector3.zero, sprite, Color.blue);

		Engine.Step();

		MeshFilter[] meshes = root.GetComponentsInChildren<MeshFilter>();
		Assert.Equal(2, meshes.Length);
		Assert.Empty(root.GetComponentsInChildren<SpriteRenderer>());
		// The test takes meshes[0] as Red and meshes[1] as Blue, relying on the parent coming
		// before its child in the returned order.
		Assert.All(meshes[0].sharedMesh.colors32, c => Assert.Equal((Color32)Color.red, c));
		Assert.All(meshes[1].sharedMesh.colors32, c => Assert.Equal((Color32)Color.blue, c));
		Assert.Equal(sprite.vertices.Select(v => (Vector3)v), meshes[0].sharedMesh.vertices);
		// Two triangles sharing the 0 to 2 diagonal, a quad over four vertices.
		Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, meshes[0].sharedMesh.triangles);
		Material material = meshes[0].GetComponent<MeshRenderer>().sharedMaterial;
		Assert.Same(material, meshes[1].GetComponent<MeshRenderer>().sharedMaterial);
		Assert.Same(texture, material.mainTexture);
		Assert.Equal(new Vector3(1f, 2f, 0f), meshes[0].transform.localPosition);
		Assert.Equal(Vector3.one, meshes[0].transform.localScale);
		Assert.Equal(180f, meshes[0].transform.localEulerAngles.y, 3);
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void PolygonBuildingTriangulatesItsPointsIntoAFrontFacingMeshWithUvsOverItsBounds()
	{
		PolygonBuilding floor = new GameObject("Floor").AddComponent<PolygonBuilding>();
		// An L shape: a 4 by 1 bar along the bottom plus a 1 by 2 upright on its left, area 4 + 2
		// = 6, whose six points triangulate into 6 - 2 = 4 triangles.
		Vector2[] l = { new Vector2(0, 0), new Vector2(4, 0), new Vector2(4, 1), new Vector2(1, 1), new Vector2(1, 3), new Vector2(0, 3) };
		foreach (Vector2 p in l)
			floor.m_GroundVertexes.Add(Make("P", floor.transform, p).transform);

		floor.CreateMesh(floor.m_GroundVertexes);

		Mesh mesh = floor.GetComponent<MeshFilter>().sharedMesh;
		Assert.NotNull(floor.GetComponent<MeshRenderer>());
		Vector3[] v = mesh.vertices;
		int[] t = mesh.triangles;
		Assert.Equal(4 * 3, t.Length);
		float area = 0f;
		for (int i = 0; i < t.Length; i += 3)
		{
			// The z of the edge cross product is twice the triangle's signed area; negative means
			// clockwise in the xy plane, and the halves summed must give back the L's area of 6.
			float cross = Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]).z;
			Assert.True(cross < 0f);
			area -= cross / 2f;
		}
		Assert.Equal(6f, area, 3);
		Assert.All(v, p => Assert.Contains((Vector2)p, l));
		Vector2[] uv = mesh.uv;
		for (int i = 0; i < v.Length; i++)
		{
			// UVs span the bounds from the origin, 4 wide and 3 high; for example the point (4, 1)
			// maps to (1, 0.333).
			Assert.Equal(v[i].x / 4f, uv[i].x, 4);
			Assert.Equal(v[i].y / 3f, uv[i].y, 4);
		}
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void PolygonBuildingFillsTheMeshFilterItHasAndRoundsItsCornersAfresh()
	{
		PolygonBuilding floor = new GameObject("Floor").AddComponent<PolygonBuilding>();
		// The filter is added before CreateMesh, so the mesh must land in this existing filter,
		// which the assertion reads through this reference.
		MeshFilter filter = floor.gameObject.AddComponent<MeshFilter>();
		foreach (Vector2 p in new[] { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 2), new Vector2(0, 2) })
			floor.m_GroundVertexes.Add(Make("P", floor.transform, p).transform);

		floor.CreateMesh(floor.m_GroundVertexes);
		Assert.Equal(2 * 3, filter.sharedMesh.triangles.Length);

		// Rounded twice, the outline has three points a corner, none of the first outline's.
		floor.CreateRoundCorners();
		floor.CreateRoundCorners();
		Assert.Equal(4 * 3, floor.m_RoundedGroundVertexes.Count);
		// The last line renderer has one position more than the rounded points, 12 + 1.
		Assert.Equal(4 * 3 + 1, floor.GetComponentsInChildren<LineRenderer>().Last().positionCount);
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void LogFileAppendsLinesAndClearsTheFile()
	{
		string path = Path.Combine(m_Dir, "log.txt");

		LogFile.Log(path, "first");
		LogFile.Log(path, "second");
		// Each Log appends its text and a newline, so two calls give two lines in call order.
		Assert.Equal("first\nsecond\n", File.ReadAllText(path));
		LogFile.Clear(path);
		Assert.Equal("", File.ReadAllText(path));
		// Logging into a directory that does not exist must neither throw nor create the
		// directory.
		LogFile.Log(Path.Combine(m_Dir, "missing", "log.txt"), "lost");
		Assert.False(Directory.Exists(Path.Combine(m_Dir, "missing")));
	}

	[Fact]
	public void DelayedDestroyDeactivateAndToggleBackHappenAfterTheirDelays()
	{
		GameObject spark = null, smoke = null, door = null, lamp = null;
		Load(room =>
		{
			spark = Make("Spark", room, Vector3.zero);
			// DestroyAfterDelay keeps its default delay; the checks below only bound it between
			// 0.6 and 1.1 seconds of run time.
			spark.AddComponent<DestroyAfterDelay>();
			smoke = Make("Smoke", room, Vector3.zero);
			smoke.AddComponent<DeactivateAfterDelay>().m_Delay = 0.5f;
			lamp = Make("Lamp", room, new Vector3(-4f, 7f, 0f));
			lamp.SetActive(false);
			door = Make("Switch", room, Front);
			door.AddComponent<BoxCollider2D>();
			ToggleObjectActive toggle = door.AddComponent<ToggleObjectActive>();
			toggle.m_Object = lamp;
			toggle.m_ToggleBack = true;
			toggle.m_Delay = 1f;
		});

		Touch(door.transform.position, TouchPhase.Began);
		// The lamp is already on at the Began phase, before the touch ends.
		Assert.True(lamp.activeSelf);
		Touch(door.transform.position, TouchPhase.Ended);
		// Timeline: smoke is still active at 0.4 s and off by 0.6 s, across its 0.5 s delay; at
		// 1.1 s the lamp is off again after its 1 s toggle-back delay.
		Engine.Run(0.4f);
		Assert.True(smoke.activeSelf);
		Engine.Run(0.2f);
		Assert.False(smoke.activeSelf);
		// Unity's overloaded equality makes a destroyed object compare equal to null, so these
		// checks see the destruction through the same reference.
		Assert.True(spark != null);
		Assert.True(lamp.activeSelf);
		Engine.Run(0.5f);
		Assert.True(spark == null);
		Assert.False(lamp.activeSelf);
		Assert.Empty(m_Errors);
	}

	// Nearer the camera than anything of the host's room, so a touch there hits only the test's object.
	static readonly Vector3 Front = new Vector3(0f, 7f, -20f);

	/// <summary>
	/// Registers a scene that builds the main scene and hands the extra setup the first transform
	/// named Floor0, loads it and steps once, then drops the errors logged so far. Setup runs
	/// inside the scene builder, so the test's objects exist from the first step.
	/// </summary>
	void Load(Action<Transform> extra)
	{
		Engine.AddScene("Tools", () =>
		{
			Scenes.BuildMain();
			extra(Object.FindObjectsOfType<Transform>().First(t => t.name == "Floor0"));
		});
		Engine.LoadScene("Tools");
		Engine.Step();
		m_Errors.Clear();
		// As when the player enters a room from the room list.
		CameraControll.CallSwitchFloorFast(0, 0);
		// Tests call Touch only after Load returns, so input is enabled here before any touch is
		// fed.
		InputProcess.EnableInputs(true);
	}

	/// <summary>
	/// Makes a named child at the position with a SpriteRenderer showing the sprite tinted with the
	/// colour.
	/// </summary>
	static SpriteRenderer Sprite2D(string name, Transform parent, Vector3 position, Sprite sprite, Color color)
	{
		SpriteRenderer r = Make(name, parent, position).AddComponent<SpriteRenderer>();
		r.sprite = sprite;
		r.color = color;
		return r;
	}
}
