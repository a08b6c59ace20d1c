// The host's part: what Unity's player does with the game's scenes. No scene files: the objects that
// the scenes hold are made here in code, then one run is played through to "Game Over".
using System;
using UnityEngine;

/// <summary>
/// Plays one run: the View scene loads GamePlay by itself, then the host presses the privacy
/// button, cycles focus and pause, and makes the player touch two animals. Once
/// HealthBar.Health_Increasing_Animals_bool is set, it brings on the ending named by the first
/// argument.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string ending = args.Length > 0 ? args[0] : "hunter";
		Setup();
		// LoadLevel only marks the scene pending; the next Engine.Step clears the old objects and
		// calls Build.
		Application.LoadLevel("View");
		Until(() => Application.loadedLevelName == "GamePlay");

		GameObject.Find("Privacy").GetComponent<ConsentAvailability>().PrivacyStatusChange();
		// The step between the two halves lets every enabled script react while focus is lost.
		Engine.Send("OnApplicationFocus", false);
		Engine.Send("OnApplicationPause", true);
		Engine.Step(0.02f);
		Engine.Send("OnApplicationFocus", true);
		Engine.Send("OnApplicationPause", false);
		var player = GameObject.Find("Gorrila");
		// Each animal's collider sits on its child body object, hence GetComponentInChildren; the
		// tests expect these two touches to leave scoreValue at 20.
		Engine.Contact(player.GetComponent<Collider>(), GameObject.Find("ZEBRA").GetComponentInChildren<Collider>());
		Engine.Contact(player.GetComponent<Collider>(), GameObject.Find("Deer").GetComponentInChildren<Collider>());
		Until(() => HealthBar.Health_Increasing_Animals_bool);

		var hunter = GameObject.Find("Hunter");
		// For hunter the player walks to within 10 units of the hunter, inside the 11 at which the
		// tests show it shooting. For soldier it walks to within 4 of the soldier, whose
		// radius_player is 5, and for snake the snake touches the hunter instead. Any other value
		// brings on no ending.
		if (ending == "hunter")
			Walk(player.transform, hunter.transform.position, 10);
		if (ending == "soldier")
			Walk(player.transform, GameObject.Find("Soldier").transform.position, 4);
		if (ending == "snake")
			Engine.Contact(GameObject.Find("snake_anim_fbx").GetComponent<Collider>(), hunter.GetComponent<Collider>());
		Until(() => Application.loadedLevelName == "Game Over");
		Console.WriteLine("Ended in \"" + Application.loadedLevelName + "\": scoreValue " + PlayerPrefs.GetInt("scoreValue") + ", GameOver \"" + PlayerPrefs.GetString("GameOver") + "\"");
	}

	/// <summary>
	/// Runs before every test as well; Layers is static, so the check keeps the layer from being
	/// added twice, and after the eight built-in names it gets index 8.
	/// </summary>
	public static void Setup()
	{
		Engine.Scenes = new[] { "View", "GamePlay", "Game Over" };
		if (LayerMask.NameToLayer("ShipsLayer_Hunter") < 0)
			Engine.Layers.Add("ShipsLayer_Hunter");
		Engine.Builder = Build;
	}

	// Steps frames of 0.02 s until done, or for at most 200 s of game time.
	public static void Until(Func<bool> done)
	{
		// Time.time is never reset, so the limit counts from now: 10000 frames at timeScale 1,
		// five times as many at 0.2.
		float end = Time.time + 200;
		while (!done() && Time.time < end)
			Engine.Step(0.02f);
	}

	static void Walk(Transform walker, Vector3 to, float within)
	{
		// Each frame moves the walker 0.1 units straight at the target, as (to - position) / left
		// has length 1; left stays above within, so it is never zero. From 30 units away to within
		// 10 takes 200 frames, or 4 s.
		for (float left; (left = Vector3.Distance(walker.position, to)) > within; Engine.Step(0.02f))
			walker.position += (to - walker.position) * (0.1f / left);
	}

	static GameObject Make(string name, float x, float z, params Type[] components)
	{
		var made = new GameObject(name, components);
		made.transform.position = new Vector3(x, 0, z);
		return made;
	}

	/// <summary>
	/// Reads xz as x, z pairs, one node each at y 0, so 8 numbers make 4 nodes.
	/// </summary>
	static PathWay Path(string name, bool isCircular, params float[] xz)
	{
		var path = Make(name, 0, 0, typeof(PathWay)).GetComponent<PathWay>();
		path.isCircular = isCircular;
		path.nodes = new Transform[xz.Length / 2];
		for (int i = 0; i < path.nodes.Length; i++)
			path.nodes[i] = Make(name + " node " + i, xz[2 * i], xz[2 * i + 1]).transform;
		return path;
	}

	static Way_Points Follow(GameObject walker, PathWay path, float speed, int start)
	{
		var follower = walker.AddComponent<Way_Points>();
		follower.path = path;
		follower.isCustomStart = true;
		follower.objectToMoveTowards = path.nodes[start];
		follower.speed = speed;
		follower.turnSpeed = 5;
		return follower;
	}

	/// <summary>
	/// Called by Engine.Load once the old scene's objects are gone; Game Over gets no objects.
	/// </summary>
	public static void Build(string scene)
	{
		Console.WriteLine("Scene \"" + scene + "\"");
		if (scene == "View")
		{
			Make("Main Camera", 0, -10, typeof(Camera), typeof(AudioSource)).tag = "MainCamera";
			var tiger = Make("Tiger", 0, 0, typeof(Animation)).GetComponent<Animation>();
			// Clips without a length never end, so these lengths time the intro; the jump and the
			// hiss take 1.5 s each.
			tiger["idle"].length = 10;
			tiger["Jump_Attack2"].length = 1.5f;
			tiger["Hiss2"].length = 1.5f;
			tiger.Play("idle");
			var view = Make("View", 0, 0).AddComponent<ViewScene>();
			view.Tiger = tiger.gameObject;
			view.pantherSound = new AudioClip { name = "panther" };
		}
		if (scene != "GamePlay")
			return;

		var cam = Make("Main Camera", 0, -10, typeof(Camera)).GetComponent<Camera>();
		cam.tag = "MainCamera";
		var cam2 = Make("Camera 2", 0, -10, typeof(Camera)).GetComponent<Camera>();
		cam2.enabled = false;
		var player = Make("Gorrila", 0, 0, typeof(Gorrila), typeof(GorrilaCollisionScript), typeof(BoxCollider), typeof(Animation));
		player.tag = "Goat";
		player.layer = LayerMask.NameToLayer("ShipsLayer_Hunter");

		var bar = Make("time bar", 0, 10, typeof(Renderer), typeof(HealthBarManager), typeof(HealthBar));
		bar.GetComponent<HealthBarManager>().HealthBar = bar;
		Make("life and time", 0, 10);
		var button = Make("Blinking_Button", 0, 10, typeof(TextMesh));
		// Inactive objects can't be found by name, so the button and its sprite are handed to
		// HealthBar directly.
		button.SetActive(false);
		Make("Blink sprite", 0, 10, typeof(SpriteRenderer)).transform.parent = button.transform;
		button.GetComponentInChildren<SpriteRenderer>().enabled = false;
		bar.GetComponent<HealthBar>().Blinking_Button = button;
		bar.GetComponent<HealthBar>().Blink = button.GetComponent<TextMesh>();
		Make("Score", 0, 10, typeof(TextMesh), typeof(ScoreScript));

		var round = Path("Animal path", true, -30, -30, -50, -30, -50, -50, -30, -50);
		string[] animals = { "Wolf", "Deer", "Fox", "ZEBRA" };
		for (int i = 0; i < animals.Length; i++)
		{
			// Animals line up at z -40 from x -30 in steps of 4, with animal i heading for node i,
			// so ZEBRA starts toward node 3; tags are the lowercased names.
			var body = Make(animals[i], -30 - 4 * i, -40, typeof(Animation));
			body.tag = animals[i].ToLower();
			Follow(body, round, 3, i);
			Make(animals[i] + " body", 0, 0, typeof(BoxCollider)).transform.parent = body.transform;
		}

		var hunter = Make("Hunter", 30, 0, typeof(Animation), typeof(AudioSource), typeof(BoxCollider)).AddComponent<HunterScript>();
		hunter.tag = "hunt";
		hunter.Gorrila_Object = player;
		hunter.CamMain = cam;
		hunter.Cam2 = cam2;
		hunter.Blood = Make("Blood", 0, -100);
		hunter.maleScream = new AudioClip { name = "male scream" };
		hunter.fire = new AudioClip { name = "gunshot" };
		// The run-off along x from 60 to 180 stays disabled until the hunter shoots, when the
		// tests find it enabled.
		Follow(hunter.gameObject, Path("Run-off path", false, 60, 0, 120, 0, 180, 0), 5, 0).enabled = false;
		Make("snake_anim_fbx", 30, 3, typeof(BoxCollider));

		var soldier = Make("Soldier", 0, 30, typeof(Animation), typeof(AudioSource), typeof(BoxCollider)).AddComponent<Soldier_Fire>();
		soldier.actual_Bulet = Make("bullet", 0, -100, typeof(Renderer));
		soldier.actual_Bulet.GetComponent<Renderer>().enabled = false;
		soldier.cube = Make("cube", 0, 29);
		soldier.bulet_move_to = soldier.wolf_mesh = player.transform;
		soldier.Wolf_ = soldier.player = player;
		soldier.radius_player = 5;
		soldier.cam1 = cam;
		soldier.cam2 = cam2;

		var privacy = Make("Privacy", 0, 10, typeof(AppPaused)).AddComponent<ConsentAvailability>();
		privacy.PrivacyStatusBtn = Make("PrivacyStatusBtn", 0, 10);
		privacy.PrivacyStatusBtn.SetActive(false);
		privacy.PrivacyPolicyURL = "https://example.com/privacy-policy";
	}
}
