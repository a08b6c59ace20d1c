/*
 * Plays the example's scenes on the engine and checks the game through what it prints to a
 * captured console and through object state. The constructor reruns Program.Setup, resets
 * timeScale, prefs, the consent flag and the analytics log, and points Console at a fresh
 * StringWriter that Count searches. Load queues a scene and steps one frame so Build runs, and Run
 * steps 0.02 s frames through Program.Until. Time.time is never reset, so every wait is measured
 * from the current time.
 */
using System;
using System.IO;
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests of this one class run one at a time, each from a
// freshly loaded scene of the example's.
public class GameTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test reads only its own output.
	/// </summary>
	readonly StringWriter log = new StringWriter();

	public GameTests()
	{
		Program.Setup();
		// A soldier shot leaves timeScale at 0.2, which would slow every later test.
		Time.timeScale = 1;
		PlayerPrefs.DeleteAll();
		MoPubAndroid.IsGdprApplicable = null;
		GameAnalytics.Events.Clear();
		Console.SetOut(log);
	}

	static void Load(string scene)
	{
		Application.LoadLevel(scene);
		// Step loads a pending scene before anything else, so this one frame builds it and runs
		// each enabled script's Start.
		Engine.Step(0.02f);
	}

	static void Run(float seconds)
	{
		float end = Time.time + seconds;
		Program.Until(() => Time.time >= end);
	}

	static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

	/// <summary>
	/// Splitting on the text gives one more piece than there are matches, so a log holding it twice
	/// splits into 3 pieces.
	/// </summary>
	int Count(string text) => log.ToString().Split(text).Length - 1;

	[Theory]
	[InlineData("hunter", "Hunter plays sound gunshot")]
	[InlineData("soldier", "Soldier plays its sound")]
	[InlineData("snake", "Hunter plays Daying_on_belt")]
	public void EachRunPlaysItsEndingThroughToGameOver(string ending, string step)
	{
		// Each ending must print its own step exactly once and finish with the 20 points of the
		// two animal touches.
		Program.Main(new[] { ending });
		Assert.Equal(1, Count(step));
		Assert.Contains("Ended in \"Game Over\": scoreValue 20, GameOver \"over\"", log.ToString());
	}

	[Fact]
	public void IntroLoadsGamePlayOnceJumpAndHissHaveEndedWithPantherAtSix()
	{
		Load("View");
		// The two runs pin the panther sound between 5.9 and 6.1 s after load.
		Run(5.9f);
		Assert.Equal(0, Count("panther"));
		Run(0.2f);
		Assert.Equal(1, Count("plays sound panther"));
		// GamePlay loads between 7.8 and 8.1 s, after the jump, the sound and the hiss have
		// followed each other on consecutive lines.
		Run(1.7f);
		Assert.Equal("View", Application.loadedLevelName);
		Run(0.3f);
		Assert.Equal("GamePlay", Application.loadedLevelName);
		Assert.Equal(1, Count("Tiger plays Jump_Attack2\nMain Camera plays sound panther\nTiger plays Hiss2"));
	}

	[Fact]
	public void PauseLabelFollowsFocusAndResumeLoadsLevelTwoOnlyWhenShown()
	{
		Load("GamePlay");
		// GUI prints a label only when it appears, so 2 prints mean it showed, went away with
		// focus and showed again.
		foreach (bool hasFocus in new[] { false, true, false })
		{
			Engine.Send("OnApplicationFocus", hasFocus);
			Engine.Step(0.02f);
		}
		Assert.Equal(2, Count("label: Game paused"));
		Engine.Send("OnApplicationPause", false);
		Engine.Step(0.02f);
		Assert.Equal("GamePlay", Application.loadedLevelName);
		// Level two is Scenes[2], which Setup sets to Game Over.
		AppPaused.IsShown = true;
		Engine.Send("OnApplicationPause", false);
		Engine.Step(0.02f);
		Assert.Equal("Game Over", Application.loadedLevelName);
	}

	[Fact]
	public void PrivacyButtonOpensThePolicyOrTheDialogTwoSecondsLater()
	{
		Load("GamePlay");
		var privacy = Find<ConsentAvailability>("Privacy");
		Assert.True(privacy.PrivacyStatusBtn.activeSelf);
		privacy.PrivacyStatusChange();
		// With IsGdprApplicable still null, the button opens the policy page at once.
		Assert.Equal(1, Count("opens " + privacy.PrivacyPolicyURL));

		MoPubAndroid.IsGdprApplicable = true;
		Load("GamePlay");
		Find<ConsentAvailability>("Privacy").PrivacyStatusChange();
		Assert.Equal(1, Count("consent dialog loaded"));
		Run(1.9f);
		Assert.Equal(0, Count("consent dialog shown"));
		// The dialog is loaded on the press and shown 2 s later, and the page is not opened again.
		Run(0.2f);
		Assert.Equal(1, Count("consent dialog shown"));
		Assert.Equal(1, Count("opens "));
	}

	[Fact]
	public void TimeBarDrainsPromptsWolfOnceAndEndsTheGame()
	{
		Load("GamePlay");
		var bar = Find<HealthBar>("time bar");
		// A scale of about 0.805 after 19.5 s is a drain near 1% per second, which fits the Game
		// Over found between 99.5 and 100.5 s.
		Run(19.5f);
		Assert.InRange(bar.transform.localScale.x, 0.8f, 0.81f);
		Assert.False(bar.Blinking_Button.activeSelf);
		Run(11f);
		Assert.Equal(1, Count("Kill "));
		Assert.Equal(1, Count("Kill Wolf\nTo increase Health"));
		Assert.True(bar.Blinking_Button.activeSelf);
		Assert.True(bar.Blink.GetComponentInChildren<SpriteRenderer>().enabled);
		Run(69f);
		Assert.Equal("GamePlay", Application.loadedLevelName);
		Run(1f);
		Assert.Equal("Game Over", Application.loadedLevelName);
		Assert.Equal("over", PlayerPrefs.GetString("GameOver"));
		Assert.Equal("Fail 1", Assert.Single(GameAnalytics.Events));
	}

	[Fact]
	public void TouchingAnAnimalScoresByItsTagFromZeroInEachGame()
	{
		Load("GamePlay");
		var player = Find<Collider>("Gorrila");
		var zebra = GameObject.Find("ZEBRA");
		Engine.Contact(player, zebra.GetComponentInChildren<Collider>());
		Assert.Equal("10", Find<TextMesh>("Score").text);
		Assert.Equal(10, PlayerPrefs.GetInt("scoreValue"));
		// Retagging the same zebra scores nothing, so points go by tag, not by object.
		zebra.tag = "rock";
		Engine.Contact(player, zebra.GetComponentInChildren<Collider>());
		Assert.Equal(10, PlayerPrefs.GetInt("scoreValue"));

		// A new GamePlay starts scoreValue from 0, and the wolf's 15 never becomes 25.
		Load("GamePlay");
		Assert.Equal(0, PlayerPrefs.GetInt("scoreValue"));
		Engine.Contact(Find<Collider>("Gorrila"), GameObject.Find("Wolf").GetComponentInChildren<Collider>());
		Assert.Equal(15, PlayerPrefs.GetInt("scoreValue"));
		Assert.Equal(0, Count("Score shows: 25"));
	}

	[Fact]
	public void AnimalsFollowTheCircularPathAndStopOrResumeOnRequest()
	{
		Load("GamePlay");
		Assert.Equal(3, Find<Way_Points>("ZEBRA").currentNodeIndex);
		var wolf = Find<Way_Points>("Wolf");
		var start = wolf.transform.position;
		wolf.speed = 100;
		Engine.Step(0.1f);
		Assert.Equal(1f, Vector3.Distance(start, wolf.transform.position), 3);
		wolf.speed = 3;
		var taken = new[] { 0 }.ToList();
		// Up to 5000 frames, or 100 s, to record seven node changes; each change must happen
		// within 2 units of the node that was targeted.
		for (int frame = 0; frame < 5000 && taken.Count < 7; frame++)
		{
			var node = wolf.path.nodes[wolf.currentNodeIndex].position;
			Engine.Step(0.02f);
			if (wolf.currentNodeIndex != taken.Last())
			{
				Assert.True(Vector3.Distance(wolf.transform.position, node) < 2);
				taken.Add(wolf.currentNodeIndex);
			}
		}
		Assert.Equal(new[] { 0, 1, 2, 3, 0, 1, 2 }, taken);

		// Setting the same path stops the wolf, while a custom start node sets its index and moves
		// it again.
		wolf.setNewPath(wolf.path);
		start = wolf.transform.position;
		Run(1);
		Assert.Equal(start, wolf.transform.position);
		wolf.setCustomStartNode(wolf.path.nodes[2].gameObject);
		Assert.Equal(2, wolf.currentNodeIndex);
		Run(1);
		Assert.True(Vector3.Distance(start, wolf.transform.position) > 2);

		var runner = Find<Way_Points>("Hunter");
		runner.speed = 20;
		runner.enabled = true;
		// The runner's path doesn't loop, so after 10 s it is expected at its last node, index 2,
		// with no exception printed on the way.
		Run(10);
		Assert.Equal(2, runner.currentNodeIndex);
		Assert.Equal(0, Count("Exception"));
	}

	static HunterScript NearHunter(float distance)
	{
		Load("GamePlay");
		var hunter = Find<HunterScript>("Hunter");
		hunter.Gorrila_Object.transform.position = hunter.transform.position + new Vector3(-distance, 0, 0);
		return hunter;
	}

	[Fact]
	public void HunterShootsAPlayerWithinElevenUnitsAfterFourSeconds()
	{
		var hunter = NearHunter(10);
		var player = hunter.Gorrila_Object;
		// The shot falls between 3.9 and 4.1 s, and Game Over between 8.9 and 9.2 s.
		Run(3.9f);
		Assert.True(hunter.CamMain.enabled);
		Run(0.2f);
		Assert.True(hunter.Cam2.enabled && !hunter.CamMain.enabled);
		Assert.False(player.GetComponent<Gorrila>().enabled);
		Assert.True(player.GetComponent<Animation>().IsPlaying("death"));
		Assert.True(hunter.GetComponent<Animation>().IsPlaying("Run"));
		Assert.True(hunter.GetComponent<Way_Points>().enabled);
		Run(4.8f);
		Assert.Equal("GamePlay", Application.loadedLevelName);
		Run(0.3f);
		Assert.Equal("Game Over", Application.loadedLevelName);
		Assert.Equal("over", PlayerPrefs.GetString("GameOver"));
	}

	[Fact]
	public void HunterHoldsFireWhenThePlayerBacksOffOrTheSnakeKillsHim()
	{
		var hunter = NearHunter(10);
		Run(2);
		// The player is out at 13 units from 2 s to 5 s; no death by 8.5 s means the four seconds
		// must start over on return.
		hunter.Gorrila_Object.transform.position = hunter.transform.position + new Vector3(-13, 0, 0);
		Run(3);
		hunter.Gorrila_Object.transform.position = hunter.transform.position + new Vector3(-10, 0, 0);
		Run(3.5f);
		Assert.Equal(0, Count("death"));

		hunter = NearHunter(30);
		// The snake's touch swaps cameras and takes control away for about 3 s; afterwards not
		// even standing on the hunter gets the player shot.
		Engine.Contact(Find<Collider>("snake_anim_fbx"), hunter.GetComponent<Collider>());
		Assert.True(hunter.Cam2.enabled && !hunter.CamMain.enabled);
		Assert.False(hunter.Gorrila_Object.GetComponent<Gorrila>().enabled);
		Run(2.9f);
		Assert.False(hunter.CamMain.enabled);
		Run(0.2f);
		Assert.True(hunter.CamMain.enabled && !hunter.Cam2.enabled);
		Assert.True(hunter.Gorrila_Object.GetComponent<Gorrila>().enabled);
		hunter.Gorrila_Object.transform.position = hunter.transform.position;
		Run(5);
		Assert.Equal(0, Count("death"));
	}

	static Soldier_Fire NearSoldier()
	{
		Load("GamePlay");
		var soldier = Find<Soldier_Fire>("Soldier");
		// Four units from the soldier along -z, inside the radius_player of 5.
		soldier.player.transform.position = soldier.transform.position + new Vector3(0, 0, -4);
		return soldier;
	}

	[Fact]
	public void SoldierFiresOnceAtAStillPlayerInRange()
	{
		var soldier = NearSoldier();
		Run(1.9f);
		Assert.Equal(0, Count("Soldier plays its sound"));
		// The shot slows time to 0.2, so each 0.02 s step adds 0.004 s and Run(0.6f) takes 150
		// frames.
		Run(0.2f);
		Assert.Equal(0.2f, Time.timeScale);
		Assert.False(soldier.player.GetComponent<Gorrila>().enabled);
		var bullet = GameObject.Find("bullet(Clone)");
		Assert.True(bullet.GetComponent<Renderer>().enabled);
		Run(0.6f);
		Assert.Equal(soldier.bulet_move_to.position, bullet.transform.position);
		Run(1.2f);
		Assert.Equal("GamePlay", Application.loadedLevelName);
		Run(0.3f);
		Assert.Equal("Game Over", Application.loadedLevelName);
		Assert.Equal(1, Count("Soldier plays its sound"));
		Assert.Equal("Fail 1", Assert.Single(GameAnalytics.Events));
		Assert.Equal("over", PlayerPrefs.GetString("GameOver"));
	}

	[Fact]
	public void SoldierSparesARunningPlayerAndItsTouchSwitchesCameras()
	{
		var soldier = NearSoldier();
		Run(1);
		// A player playing Run is not fired upon, and time keeps its normal scale.
		soldier.player.GetComponent<Animation>().Play("Run");
		Run(3);
		Assert.Equal(0, Count("Soldier plays its sound"));
		Assert.Equal(1f, Time.timeScale);
		Engine.Contact(soldier.GetComponent<Collider>(), Find<Collider>("Gorrila"));
		Assert.True(soldier.cam2.enabled && !soldier.cam1.enabled);
	}
}
