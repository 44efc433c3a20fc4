/*
 * Tests a set of game components through the EngineTest harness: a scene is built inside Scene,
 * time is advanced with Engine.Frame or Engine.Run, and results are read back from Engine.Logs,
 * Engine.Labels, PlayerPrefs and the object tree. The areas covered are sticker pools and their
 * XML save and load, round-robin pooling, sticky particles, the XML helpers, prefab and scene
 * loaders, collider event relays, containers, DebugEx and button input. Static helpers build the
 * fixtures. Objects that a test checks after Scene returns are captured in locals that the Scene
 * lambda assigns.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

/// <summary>Records the OnRemote* messages that ColliderNotify relays.</summary>
public class Heard : MonoBehaviour
{
	/// <summary>
	/// One entry per relayed message, as "event source incoming", e.g. "CollisionEnter Sensor
	/// Ball", in the order the messages arrive.
	/// </summary>
	public List<string> names = new List<string>();

	/// <summary>
	/// The Ball or Zone name comes from incomingCollider and the Sensor name from source, so the
	/// expected strings depend on both fields being filled.
	/// </summary>
	void Add(string what, ColliderNotify.ColliderNotifyData data)
	{
		names.Add(what + " " + data.source.name + " " + data.incomingCollider.name);
	}

	/// <summary>
	/// These handlers have no callers in this file and are reached by message name, so a renamed
	/// handler records nothing. There is no trigger-exit handler, so that event can never appear in
	/// names.
	/// </summary>
	void OnRemoteCollisionEnter(ColliderNotify.ColliderNotifyData data)
	{
		Add("CollisionEnter", data);
	}

	void OnRemoteCollisionStay(ColliderNotify.ColliderNotifyData data)
	{
		Add("CollisionStay", data);
	}

	void OnRemoteCollisionExit(ColliderNotify.ColliderNotifyData data)
	{
		Add("CollisionExit", data);
	}

	void OnRemoteTriggerEnter(ColliderNotify.ColliderNotifyData data)
	{
		Add("TriggerEnter", data);
	}

	void OnRemoteTriggerStay(ColliderNotify.ColliderNotifyData data)
	{
		Add("TriggerStay", data);
	}
}

/// <summary>
/// Each test builds its own objects and prefs through the harness and asserts on them after driving
/// frames.
/// </summary>
public class LibraryTests : EngineTest
{
	static GameObjectPool Pool(string name, GameObject prefab, int size)
	{
		// The pool's size and prefab are set straight after AddComponent; the tests call this
		// inside Scene and inspect the pool's children only after Scene returns.
		GameObjectPool pool = new GameObject(name).AddComponent<GameObjectPool>();
		pool.prefab = prefab;
		pool.poolSize = size;
		return pool;
	}

	static GameObject Solid(string name, Vector3 at)
	{
		GameObject go = new GameObject(name);
		go.transform.position = at;
		// A bare Collider with no Rigidbody; tests that need contacts add a kinematic or
		// gravity-free Rigidbody themselves.
		go.AddComponent<Collider>();
		return go;
	}

	static GameObject Stick(string name, Transform parent, Vector3 at)
	{
		// The pool is found by appending "Pool" to the name, so "Star" needs a live object named
		// "StarPool" made earlier with Pool.
		GameObject sticker = GameObject.Find(name + "Pool").GetComponent<GameObjectPool>().GetNextObject();
		sticker.transform.parent = parent;
		sticker.transform.localPosition = at;
		return sticker;
	}

	[Fact]
	public void StickersSaveRemoveAndLoadUnderTheirParents()
	{
		// Prefabs are made before Scene so the pools inside it can point at them.
		GameObject star = Engine.MakePrefab(() => new GameObject("Star"));
		GameObject moon = Engine.MakePrefab(() => new GameObject("Moon"));
		GameObject car = null, wing = null, moonPool = null;
		Scene(() =>
		{
			Pool("StarPool", star, 3);
			moonPool = Pool("MoonPool", moon, 1).gameObject;
			car = new GameObject("Car");
			// Gravity is off so the car stays put across frames; the check on (5, 0, 0) after
			// saving depends on this.
			car.AddComponent<Rigidbody>().useGravity = false;
			car.transform.position = new Vector3(5, 0, 0);
			// Rotating the car does not change the saved values, because the expected positions
			// are the local positions passed to Stick.
			car.transform.eulerAngles = new Vector3(0, 90, 0);
			wing = new GameObject("Wing");
			wing.transform.parent = car.transform;
		});
		// Two stickers come from StarPool (size 3) and one from MoonPool (size 1), so both pools
		// are used and MoonPool is then empty.
		Stick("Star", wing.transform, new Vector3(1, 2, 3));
		Stick("Star", car.transform, new Vector3(-1, 0, 0.5f));
		Stick("Moon", car.transform, Vector3.up);
		Engine.Frame();
		Sticker.SaveStickers(car, "Car");
		Engine.Frame();
		// The saved XML has one sticker element per sticker, each with a name, a space-separated
		// local position and the parent's name. The order follows the order the stickers were
		// added, and the Wing sticker keeps Wing as its parent rather than Car.
		XElement[] saved = XDocument.Parse(PlayerPrefs.GetString("Car")).Descendants("sticker").ToArray();
		Assert.Equal(new[] { "Star 1 2 3 Wing", "Star -1 0 0.5 Car", "Moon 0 1 0 Car" },
			saved.Select(s => s.Element("name").Value + " " + s.Element("position").Value + " " + s.Element("parent").Value));
		Assert.Equal(new Vector3(5, 0, 0), car.transform.position);

		// Removing returns the stickers to their pools, so StarPool again holds all 3 of its
		// objects.
		Sticker.RemoveAllStickers(car);
		Assert.Equal(0, Sticker.GetStickerCount(car));
		Assert.Equal(3, GameObject.Find("StarPool").transform.childCount);
		// With MoonPool inactive the Moon sticker cannot be restored: only 2 of the 3 saved
		// stickers load, and exactly one error naming 'MoonPool' is logged.
		moonPool.SetActive(false);
		Sticker.LoadStickers(car, "Car");
		Engine.Frame();
		Assert.Equal(2, Sticker.GetStickerCount(car));
		// The restored star is the first child of Wing, so reparenting by the saved parent name
		// reaches nested children, not only the car itself.
		Assert.Equal("Star(Clone)", wing.transform.GetChild(0).name);
		Assert.Equal(new Vector3(1, 2, 3), wing.transform.GetChild(0).localPosition);
		Assert.Equal(new Vector3(-1, 0, 0.5f), car.transform.Find("Star(Clone)").localPosition);
		Assert.Equal(new[] { "Error: Vehicle: unable to find sticker pool 'MoonPool'" }, Engine.Logs.Where(l => l.StartsWith("Error")));

		Sticker.RemoveAllStickers(car);
		// Saving with no stickers writes an empty string, and loading that empty string adds
		// nothing.
		Sticker.SaveStickers(car, "Car");
		Assert.Equal("", PlayerPrefs.GetString("Car"));
		Sticker.LoadStickers(car, "Car");
		Assert.Equal(0, Sticker.GetStickerCount(car));
	}

	[Fact]
	public void PoolHandsOutRoundRobinAndTriggerReturnsStickers()
	{
		GameObject box = Engine.MakePrefab(() =>
		{
			GameObject go = Solid("Box", Vector3.zero);
			go.transform.localScale = Vector3.one * 2;
			go.AddComponent<Rigidbody>().useGravity = false;
			return go;
		});
		GameObjectPool pool = null;
		Scene(() =>
		{
			pool = Pool("BoxPool", box, 2);
			// The trigger wall sits at z = 10, away from the pooled boxes at the origin, so only
			// an object moved there touches it.
			Solid("Wall", new Vector3(0, 0, 10)).AddComponent<RemoveStickersTrigger>().collider.isTrigger = true;
		});
		Assert.Equal(2, pool.transform.childCount);
		// Each of the pool's children starts inactive and carries a PooledGameObject whose
		// parentPool points back to this pool.
		Assert.All(pool.transform.Cast<Transform>(), t => Assert.True(!t.gameObject.activeSelf && t.GetComponent<PooledGameObject>().parentPool == pool));
		// A handed-out object is active and detached from the pool.
		GameObject a = pool.GetNextObject(), b = pool.GetNextObject();
		Assert.NotSame(a, b);
		Assert.True(a.activeSelf && a.transform.parent == null);
		// With size 2 the third request wraps round to a. The prefab's scale of 2 comes back even
		// though a was set to 7, so reuse resets the object from the prefab.
		a.transform.localScale = Vector3.one * 7;
		Assert.Same(a, pool.GetNextObject());
		Assert.Equal(Vector3.one * 2, a.transform.localScale);
		// Moving b into the trigger and running one frame deactivates it and reparents it under
		// the pool, while a, which is elsewhere, stays active.
		b.transform.position = new Vector3(0, 0, 10);
		Engine.Frame();
		Assert.False(b.activeSelf);
		Assert.Same(pool.transform, b.transform.parent);
		Assert.True(a.activeSelf);
	}

	static StickyParticles Gun(string pool)
	{
		GameObject gun = new GameObject("Gun");
		// 150 is the base rate that EnableEmissionAtRate scales: rate 0.5 gives 75 and rate 1
		// gives 150 again.
		gun.AddComponent<ParticleSystem>().emissionRate = 150;
		gun.particleSystem.Play();
		StickyParticles sticky = gun.AddComponent<StickyParticles>();
		sticky.stickerPoolName = pool;
		// scaleEvenly makes the x and y scale of each sticker equal, which the test checks on the
		// first sticker.
		sticky.scaleEvenly = true;
		return sticky;
	}

	[Fact]
	public void StickyParticlesStickToWhatTheyHitAndSlowToAStop()
	{
		GameObject dot = Engine.MakePrefab(() => new GameObject("Dot"));
		GameObject target = null;
		StickyParticles sticky = null;
		Scene(() =>
		{
			Pool("DotPool", dot, 4);
			target = Solid("Target", new Vector3(0, 0, 5));
			sticky = Gun("DotPool");
			// This second gun names a pool that does not exist: one error is logged at setup and
			// another when its particles collide.
			Gun("NoPool");
		});
		Assert.True(Logged("StickyParticles could not find source object pool named 'NoPool'"));
		Engine.Frame();
		Assert.True(Logged("StickyParticle OnParticleCollision() does not have a sticker pool!"));
		// Three particles hit this frame: every other one leaves a sticker.
		Assert.Equal(2, target.transform.childCount);
		Transform stuck = target.transform.GetChild(0);
		Assert.True(stuck.GetComponent<PooledGameObject>());
		// The target is at z = 5. The sticker is expected at z = 4.49 facing +z, so it sits on the
		// near side of the target along the gun's line.
		Assert.Equal(new Vector3(0, 0, 4.49f), stuck.position);
		Assert.Equal(Vector3.forward, stuck.forward);
		Assert.Equal(stuck.localScale.x, stuck.localScale.y);

		ParticleSystem system = sticky.particleSystem;
		// Reducing over 1 second and then running 1.1 seconds lets the rate fall to at most 1 and
		// stops the system.
		sticky.ReduceEmissionsOverTime(1);
		Engine.Run(1.1f);
		Assert.False(system.isPlaying);
		Assert.True(system.emissionRate <= 1);
		sticky.EnableEmissionAtRate(0.5f);
		Assert.True(system.isPlaying);
		Assert.Equal(75, system.emissionRate);
		// Re-enabling restarts the system, with the rate at half the base 150 and a start speed of
		// 2.5.
		Assert.Equal(2.5f, system.startSpeed);
		// Enabling at rate 1 part way through a reduction leaves the system playing at the full
		// 150 after more time passes, so a newer enable call is not undone by the older reduction.
		sticky.ReduceEmissionsOverTime(1);
		Engine.Run(0.1f);
		sticky.EnableEmissionAtRate(1);
		Engine.Run(0.1f);
		Assert.True(system.isPlaying);
		Assert.Equal(150, system.emissionRate);
	}

	[Fact]
	public void XmlResourceLoadsCountsWrapsAndKeepsVectors()
	{
		// Fourteen 9-letter words, which the wrapping splits into lines. The expected lengths 60,
		// 60, 20 fit 6, 6 and 2 words, each followed by a space. The final empty piece means the
		// text ends with a line break, and the second line element "b" does not appear.
		string words = string.Join(" ", Enumerable.Repeat("abcdefghi", 14));
		Engine.RegisterResource("Text/Lines", () => new TextAsset("<lines><line>" + words + "</line><line>b</line></lines>"));
		XmlDocument doc = XmlFileManager.LoadXmlResource("Text/Lines");
		XDocument xdoc = XDocument.Parse(doc.OuterXml);
		Assert.Equal(2, XmlFileManager.GetNodeCount(xdoc, "", "line"));
		Assert.Equal(new[] { 60, 60, 20, 0 }, XmlFileManager.GetNodeAsString(xdoc, "", "line").Split('\n').Select(l => l.Length));
		// A Vector3 is written as space-separated components, 1.5 -2 3, and parsing that node
		// gives the same vector back.
		XmlNode node = XmlFileManager.GetNodeFromVector3(doc, "v", new Vector3(1.5f, -2, 3));
		Assert.Equal("1.5 -2 3", node.InnerText);
		Assert.Equal(new Vector3(1.5f, -2, 3), XmlFileManager.GetVector3FromNode(node));
		// A missing resource returns null and logs an error that names the path.
		Assert.Null(XmlFileManager.LoadXmlResource("Text/None"));
		Assert.True(Logged("Error: ERROR: XmlFileManager:LoadFile file 'Text/None' not found."));
	}

	[Fact]
	public void PrefabLoaderLoadsTheSavedChoiceElseTheDefault()
	{
		Engine.RegisterResource("Ships/Red", () => new GameObject("Red"));
		Engine.RegisterResource("Ships/Blue", () => new GameObject("Blue"));
		// The saved choice is keyed by the resources path, so the loader configured with "Ships/"
		// picks Blue over its default, Red.
		PrefabSelection.Save("Ships/", "Blue");
		PrefabLoader loader = null;
		Scene(() =>
		{
			loader = new GameObject("Loader").AddComponent<PrefabLoader>();
			loader.resourcesPath = "Ships/";
			loader.defaultPrefabName = "Red";
		});
		GameObject blue = loader.prefabInstance;
		Assert.Equal("Blue(Clone)", blue.name);
		blue.transform.position = new Vector3(1, 2, 3);
		blue.transform.eulerAngles = new Vector3(0, 90, 0);
		// Green has no registered resource. Reloading therefore logs the missing path, falls back
		// to the default Red, destroys the old Blue instance, and keeps the old position and yaw.
		PrefabSelection.Save("Ships/", "Green");
		loader.Reload(true, true);
		Engine.Frame();
		Assert.False(blue);
		Assert.True(Logged("resource not found 'Ships/Green'"));
		Assert.Equal("Red(Clone)", loader.prefabInstance.name);
		Assert.Equal(new Vector3(1, 2, 3), loader.prefabInstance.transform.position);
		Assert.Equal(90f, loader.prefabInstance.transform.eulerAngles.y, 3);
		// With randomize set, ten reloads are expected to produce both registered prefabs.
		loader.randomize = true;
		HashSet<string> loaded = new HashSet<string>();
		for (int i = 0; i < 10; i++)
		{
			loader.Reload();
			loaded.Add(loader.prefabInstance.name);
		}
		Assert.Equal(new[] { "Blue(Clone)", "Red(Clone)" }, loaded.OrderBy(name => name));
	}

	static SceneLoader Loader(SceneLoader.LoadType type, string name)
	{
		// The resource and its object share the name, so a loaded object can be found or counted
		// by that name.
		Engine.RegisterResource(name, () => new GameObject(name));
		SceneLoader loader = new GameObject("Loader").AddComponent<SceneLoader>();
		loader.loadType = type;
		loader.prefabList = new[] { new ScenePrefab { resourceName = name } };
		return loader;
	}

	static int Count(string name)
	{
		// Counts transforms by exact name; the test uses it to show a load reused an object
		// instead of adding a second one.
		return Object.FindObjectsOfType<Transform>().Count(t => t.name == name);
	}

	[Fact]
	public void SceneLoaderLoadsInEachModeAndReusesByName()
	{
		SceneLoader demand = null;
		GameObject holder = null, target = null;
		Scene(() =>
		{
			// One loader per load type. Awake loads while the scene is built, Start by the first
			// frame, Update only by the second frame, and OnDemand only when asked.
			Loader(SceneLoader.LoadType.Awake, "A");
			Loader(SceneLoader.LoadType.Start, "B");
			Loader(SceneLoader.LoadType.Update, "C");
			demand = Loader(SceneLoader.LoadType.OnDemand, "D");
			// An object named B already exists, so the Start loader logs that it found it and
			// leaves a single B.
			new GameObject("B");
			holder = new GameObject("Holder");
			target = new GameObject("Target");
			target.transform.position = new Vector3(1, 2, 3);
			target.transform.localScale = Vector3.one * 2;
		});
		// D is configured after Scene returns; being on-demand it has not loaded yet, so these
		// settings still take effect.
		ScenePrefab d = demand.prefabList[0];
		d.parent = holder.transform;
		d.targetTransform = target.transform;
		d.isActiveOnSceneStart = false;
		Assert.True(GameObject.Find("A") && !GameObject.Find("C"));
		Engine.Frame();
		Assert.Equal(1, Count("B"));
		Assert.True(Logged("found existing active object 'B'"));
		Assert.False(GameObject.Find("C"));
		Engine.Frame();
		Assert.True(GameObject.Find("C"));
		Assert.Equal("D", demand.nextLoadObjectName);
		// The first call loads D and returns true; the second returns false because the one-item
		// list is used up.
		Assert.True(demand.LoadNextObject());
		Assert.False(demand.LoadNextObject());
		// A missing resource is reported with its path and name joined, e.g. 'Props/Sofa'.
		demand.prefabList = new[] { new ScenePrefab { resourcePath = "Props/", resourceName = "Sofa" } };
		demand.LoadAllObjects();
		Assert.True(Logged("Error: SceneLoader: Unable to load 'Props/Sofa'"));
		// D loads under holder, inactive as configured, copying target's position (1, 2, 3) and
		// scale 2.
		Transform loaded = holder.transform.Find("D");
		Assert.False(loaded.gameObject.activeSelf);
		Assert.Equal(new Vector3(1, 2, 3), loaded.position);
		Assert.Equal(Vector3.one * 2, loaded.localScale);

		// The next scene's Awake loader finds the inactive D, which is still present after the
		// level load, and activates it rather than creating another.
		Engine.RegisterScene("Next", () => Loader(SceneLoader.LoadType.Awake, "D"));
		Application.LoadLevel("Next");
		Engine.Frame();
		Assert.True(Logged("found existing inactive object 'D'"));
		Assert.Equal(1, Count("D"));
		Assert.True(loaded.gameObject.activeSelf);
	}

	[Fact]
	public void ColliderNotifyRelaysTheFlaggedEvents()
	{
		Heard heard = null;
		GameObject ball = null, zone = null;
		Scene(() =>
		{
			heard = new GameObject("Ear").AddComponent<Heard>();
			GameObject sensor = Solid("Sensor", Vector3.zero);
			// The sensor has a kinematic Rigidbody so contacts are reported for it while it stays
			// in place.
			sensor.AddComponent<Rigidbody>().isKinematic = true;
			ColliderNotify notify = sensor.AddComponent<ColliderNotify>();
			notify.objectToNotify = heard.gameObject;
			notify.notifyOnCollisionExit = true;
			notify.notifyOnTriggerEnter = true;
			ball = Solid("Ball", Vector3.zero);
			zone = Solid("Zone", new Vector3(0, 0, 50));
			zone.collider.isTrigger = true;
		});
		// Ball starts overlapping the sensor, giving CollisionEnter. Moving it 50 units away gives
		// CollisionExit, and then bringing the trigger zone onto the sensor gives TriggerEnter. No
		// Stay entries are expected in the list.
		Engine.Run(0.04f);
		ball.transform.position = new Vector3(0, 0, -50);
		Engine.Frame();
		zone.transform.position = Vector3.zero;
		Engine.Run(0.04f);
		Assert.Equal(new[] { "CollisionEnter Sensor Ball", "CollisionExit Sensor Ball", "TriggerEnter Sensor Zone" }, heard.names);
	}

	[Fact]
	public void DeactivateCollidersSwitchesOffWhatMatchesItsNames()
	{
		GameObject rock = null, tree = null, bush = null;
		Scene(() =>
		{
			GameObject sweeper = Solid("Sweeper", Vector3.zero);
			sweeper.AddComponent<Rigidbody>().isKinematic = true;
			// "Rock" matches the object named "BigRock", so a name counts as matching when it
			// appears inside the object's name, while "Tree" is left alone.
			sweeper.AddComponent<DeactivateColliders>().targetNames = new[] { "Rock" };
			rock = Solid("BigRock", Vector3.zero);
			tree = Solid("Tree", Vector3.zero);
			GameObject all = Solid("AllSweeper", new Vector3(0, 0, 20));
			all.AddComponent<Rigidbody>().isKinematic = true;
			// No target names are set, and the bush it overlaps is still switched off.
			all.AddComponent<DeactivateColliders>();
			bush = Solid("Bush", new Vector3(0, 0, 20));
		});
		Engine.Frame();
		Assert.False(rock.activeSelf);
		Assert.True(tree.activeSelf);
		Assert.False(bush.activeSelf);
		Assert.True(Logged("Log: DeactivateColliders: BigRock"));
	}

	static T Parent<T>(string name, string child) where T : Component
	{
		GameObject go = new GameObject(name);
		// The child exists before the component is added, so the component can find it as its
		// first child when it starts.
		new GameObject(child).transform.parent = go.transform;
		return go.AddComponent<T>();
	}

	[Fact]
	public void ContainersCopyTheirFirstChildAndFireExplosionsInTurn()
	{
		Container box = null;
		ExplosionContainer blasts = null;
		Scene(() =>
		{
			box = Parent<Container>("Box", "Item");
			box.instanceCount = 3;
			blasts = Parent<ExplosionContainer>("Blasts", "Boom");
			blasts.transform.GetChild(0).gameObject.AddComponent<Detonator>();
			blasts.instanceCount = 2;
			blasts.explosionFireDelay = 1;
			blasts.explosionsPerCycle = 2;
			blasts.useInput = true;
			blasts.show = true;
		});
		// Box ends with its Item plus 3 copies, 4 children, and Blasts with Boom plus 2 copies, 3.
		Assert.Equal(4, box.transform.childCount);
		Assert.Equal(3, blasts.transform.childCount);
		// A touch in the middle at the bottom: delay 0.5^3 * 3, 2 per cycle.
		Engine.Touches.Add(new Touch { position = new Vector2(400, 0) });
		Engine.Frame();
		Engine.Touches.Clear();
		// 0.5^3 × 3 = 0.375 s delay, and 2 explosions per 0.375 s ≈ 5.33 per second.
		Assert.Contains(Engine.Labels, l => l.text.StartsWith("Delay : 0.375\nPer Cycle : 2\nPer Second : 5.33"));
		Detonator[] detonators = blasts.transform.Cast<Transform>().Select(t => t.GetComponent<Detonator>()).ToArray();
		// Nothing fires within 0.34 s. By 0.38 s, past the 0.375 s delay, the two copies (indexes
		// 1 and 2) have exploded but the original at index 0 has not.
		Engine.Run(0.34f);
		Assert.DoesNotContain(detonators, d => d.exploded);
		Engine.Run(0.04f);
		Assert.Equal(new[] { false, true, true }, detonators.Select(d => d.exploded));
		// Detonator 1 is expected somewhere other than the origin, with an x position between -10
		// and 10.
		Assert.InRange(detonators[1].transform.position.x, -10f, 10f);
		Assert.NotEqual(Vector3.zero, detonators[1].transform.position);
	}

	[Fact]
	public void DebugExPrefixesClassAndMethod()
	{
		DebugEx.Log("hello");
		DebugEx.LogError("oops");
		// Each message is prefixed with "[Class::Method]" of the caller, here the test method
		// itself.
		Assert.Equal(new[] { "Log: [LibraryTests::DebugExPrefixesClassAndMethod] hello", "Error: [LibraryTests::DebugExPrefixesClassAndMethod] oops" }, Engine.Logs);
	}

	[Fact]
	public void ButtonTapsByTouchClickAndMappedButtonAndDragsWithTheFinger()
	{
		Engine.ScreenHeight = 1200;
		Button button = null;
		Scene(() =>
		{
			GameObject go = new GameObject("Go");
			go.transform.position = new Vector3(0.5f, 0.5f, 0);
			go.AddComponent<GUITexture>().pixelInset = new Rect(-50, -50, 100, 100);
			button = go.AddComponent<Button>();
			button.keyMappingName = "Fire1";
		});
		// Start doubles the inset for a 1200-pixel screen: the button spans 300..500, 500..700.
		Engine.Frame();
		Engine.Touches.Add(new Touch { position = new Vector2(450, 650) });
		Assert.True(button.IsTapped());
		// A fully transparent texture does not register a tap, even under the finger.
		button.guiTexture.color = Color.clear;
		Assert.False(button.IsTapped());
		button.guiTexture.color = Color.white;
		// A touch in the Moved phase is a hold, not a tap.
		Engine.Touches[0] = new Touch { position = new Vector2(450, 650), phase = TouchPhase.Moved };
		Assert.False(button.IsTapped());
		Assert.True(button.IsHeld());
		Engine.Touches.Clear();
		// Mouse button 0 held at the same point also counts as a tap.
		Engine.MouseDown[0] = true;
		Engine.MousePosition = new Vector3(450, 650, 0);
		Assert.True(button.IsTapped());
		Engine.Frame();
		// The mapped "Fire1" button taps the button with no pointer input.
		Engine.ButtonsDown.Add("Fire1");
		Assert.True(button.IsTapped());

		button.isDragable = true;
		Engine.Touches.Add(new Touch { position = new Vector2(450, 650), deltaPosition = new Vector2(80, 120), phase = TouchPhase.Moved });
		Engine.Frame();
		// The finger moves by (80, 120) on each of two frames. Assuming the 800-pixel width
		// implied by the touch at x = 400 being the middle, that is 160/800 = 0.2 across and
		// 240/1200 = 0.2 up, taking the button from (0.5, 0.5) to (0.7, 0.7).
		Engine.Touches[0] = new Touch { position = new Vector2(530, 770), deltaPosition = new Vector2(80, 120), phase = TouchPhase.Moved };
		Engine.Frame();
		Assert.Equal(new Vector3(0.7f, 0.7f, 0), button.transform.position);
	}
}
