/*
 * Checks the rules that abilities, stats, trigger colliders, the camera rig, the settings mute,
 * skins and path finding follow, on bots and objects built by the battle and menu scenes. Each
 * test begins with Play.Start, which resets the world and loads a scene, then calls the objects
 * directly or sends user commands through Play.Do. Recorder stands in as an item checker to see
 * what a trigger reports. StandingPathFinder is the shared setup for the path-finding tests. xUnit
 * makes a new instance for every test and disposes it afterwards, so Dispose restores the static
 * volumes between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary> The rules the jobs rest on, on the objects the start's scenes build </summary>
public class RuleTests : IDisposable
{
	// SoundManager's volumes are static and outlive Engine.Reset.
	public void Dispose()
	{
		// Both volumes go back to 1, so a test that muted or dragged a slider leaves no lowered
		// volume for the next test.
		SoundManager.globalSoundsVolume = SoundManager.globalMusicVolume = 1;
	}

	/// <summary>
	/// Keeps every CheckItem in seen and every UncheckItem in left, in call order, ignoring the
	/// trigger, so a test can compare them with the trigger's own list.
	/// </summary>
	private class Recorder : IItemChecker
	{
		public List<GameObject> seen = new List<GameObject>();
		public List<GameObject> left = new List<GameObject>();

		public void CheckItem(GameObject item, PlayerTriggerCollider trigger)
		{
			seen.Add(item);
		}

		public void UncheckItem(GameObject item, PlayerTriggerCollider trigger)
		{
			left.Add(item);
		}
	}

	[Fact]
	public void DeactivatorsChangeStateOnlyOnATransition()
	{
		Play.Start(Scenes.Battle);
		Bot hero = Play.Game.playerBots[0];
		MoveAbility move = hero.GetAbility<MoveAbility>();
		Transform model = hero.animators[0].transform;
		// MoveAbility's OnActivate adds it to the collision checkers; OnDeactivate resets the model's lean.
		int registered = hero.collisionCheckers.Count(c => c == move);

		move.AddDeactivator(hero);
		Assert.False(move.active);
		Assert.False(move.gameObject.activeSelf);
		// The model is moved away so that a second OnDeactivate, on the next add or on the first
		// removal, would show up as a reset position.
		model.localPosition = Vector3.up;
		move.AddDeactivator(Play.Game);
		move.RemoveDeactivator(hero);
		Assert.False(move.active);
		Assert.Equal(Vector3.up, model.localPosition);

		move.RemoveDeactivator(Play.Game);
		// Removing a deactivator that is already gone must not count: after it, the ability is
		// active with no deactivators left.
		move.RemoveDeactivator(Play.Game);
		Assert.True(move.active);
		Assert.True(move.gameObject.activeSelf);
		// Reactivation registers the ability as a collision checker again, but never twice: the
		// count matches the one taken at the start.
		Assert.Equal(registered, hero.collisionCheckers.Count(c => c == move));
	}

	[Fact]
	public void ActiveAbilityNeedsAnActivatorAndDropsADestroyedOne()
	{
		Play.Start(Scenes.Battle);
		AttackAbility attack = Play.Game.playerBots[0].GetAbility<AttackAbility>();
		GameObject token = new GameObject("token");
		attack.AddActivator(token);
		// The ability counts as one of its own activators; with the token still held, dropping
		// that one leaves it active.
		attack.RemoveActivator(attack);
		Assert.True(attack.active);
		attack.AddDeactivator(Play.Game);
		Assert.False(attack.active);
		attack.RemoveDeactivator(Play.Game);

		// Destroy takes effect only when the frame ends, so the wait runs frames. The ability then
		// finds its last activator destroyed and turns itself and its object off.
		Object.Destroy(token);
		Play.Do("wait 0.1");
		Assert.False(attack.active);
		Assert.False(attack.gameObject.activeSelf);
	}

	[Fact]
	public void StatValueClampsReportsLossesAndIgnoresWritesWhileInactive()
	{
		Play.Start(Scenes.Battle);
		Bot enemy = Play.Game.enemies[0];
		Health health = enemy.GetAbility<Health>();
		int reported = 0;
		health.ValueChanged = (stat, loss) => reported = loss;

		// Writes are clamped to the range 0 to MaxValue. The reported loss is old value minus new:
		// 100 to 0 reports 100.
		health.Value = 130;
		Assert.Equal(100, health.Value);
		health.Value = -20;
		Assert.Equal(0, health.Value);
		Assert.Equal(100, reported);
		health.MaxValue = 50;
		// With the max lowered to 50, 80 is clamped to 50, and the change from 0 reports a loss of
		// 0 - 50 = -50.
		health.Value = 80;
		Assert.Equal(50, health.Value);
		Assert.Equal(-50, reported);

		// While deactivated, writes are ignored and the value stays at 50.
		health.AddDeactivator(enemy);
		health.Value = 10;
		Assert.Equal(50, health.Value);
	}

	[Fact]
	public void UpdateLevelTruncatesTheMaxAndUpdatesSubscribers()
	{
		Play.Start(Scenes.Battle);
		Bot enemy = Play.Game.enemies[0];
		Damage damage = enemy.GetAbility<Damage>();
		Health health = enemy.GetAbility<Health>();
		// Health now follows damage's level updates, so UpdateLevel on damage also recomputes
		// health from health's own level.
		health.SubscribeForLevelUpdate(damage);
		damage.level = 3;
		damage.maxValueMultiplier = 1.5f;
		health.level = 1;

		damage.UpdateLevel();
		// (30 + 5 * 3) * 1.5 = 67.5
		Assert.Equal(67, damage.MaxValue);
		// Health's max changes although UpdateLevel was only called on damage.
		Assert.Equal(120, health.MaxValue);
	}

	[Fact]
	public void TriggerRecheckTellsEachCheckerOnceAndPrunesDestroyedObjects()
	{
		Play.Start(Scenes.Battle);
		PlayerTriggerCollider reach = Play.Game.playerBots[1].GetAbility<ManualBotControl>().trigger;
		List<GameObject> objects = reach.collidedObjects;
		int count = objects.Count;
		// Two destroyed tiles side by side: the second must not be skipped. A destroyed
		// object sends no trigger exit.
		Object.Destroy(objects[0]);
		Object.Destroy(objects[1]);
		// The wait lets the destroys take effect before the recheck.
		Play.Do("wait 0.02");
		Recorder recorder = new Recorder();
		reach.AddItemChecker(recorder);
		// The same checker is added twice. The assert below still needs each object reported once.
		reach.AddItemChecker(recorder);

		reach.RecheckItems();
		Assert.Equal(count - 2, objects.Count);
		// seen must equal the pruned list, both in order and in count.
		Assert.Equal(objects, recorder.seen);
	}

	[Fact]
	public void TriggerKeepsAnObjectWhileAnotherOfItsCollidersIsInside()
	{
		Play.Start(Scenes.Battle);
		PlayerTriggerCollider reach = Play.Game.playerBots[1].GetAbility<ManualBotControl>().trigger;
		GameObject crate = new GameObject("crate");
		BoxCollider first = crate.AddComponent<BoxCollider>();
		BoxCollider second = crate.AddComponent<BoxCollider>();
		BoxCollider third = crate.AddComponent<BoxCollider>();
		Recorder recorder = new Recorder();
		reach.AddItemChecker(recorder);

		reach.OnTriggerEnter(first);
		reach.OnTriggerEnter(second);
		reach.OnTriggerEnter(third);
		// The crate leaves only when none of its colliders is still inside. The first exit leaves
		// two behind, so no uncheck is sent.
		reach.OnTriggerExit(first);
		Assert.Contains(crate, reach.collidedObjects);
		Assert.Empty(recorder.left);
		// A disabled collider sends no exit, so it no longer holds the object inside.
		second.enabled = false;
		reach.OnTriggerExit(third);
		Assert.DoesNotContain(crate, reach.collidedObjects);
		// The crate is reported gone exactly once.
		Assert.Equal(new[] { crate }, recorder.left);
	}

	[Theory]
	[InlineData("B", 2, 0f)]
	[InlineData("L", 0, 0f)]
	[InlineData("R", 0, 6f)]
	public void CameraStopsAtTheMarkers(string direction, int axis, float bound)
	{
		Play.Start(Scenes.Battle);
		CameraController camera = Object.FindObjectOfType<CameraController>();
		camera.OnButtonEnter(direction);
		Play.Do("wait 1");
		// The bound is checked before a step, so one step (10 * 0.02) may pass it.
		Assert.InRange(Mathf.Abs(camera.transform.position[axis] - bound), 0f, 0.21f);
	}

	[Fact]
	public void CameraTurnsLeftAtMost45DegreesFromItsStart()
	{
		Play.Start(Scenes.Battle);
		Transform rig = Object.FindObjectOfType<CameraController>().transform;
		for (int i = 0; i < 200; i++)
		{
			CameraController.RotateCam(CameraController.MoveDirectiion.Left);
		}
		// At 0.4 degrees a call, 200 calls would turn 80 degrees. The limit stops the rig at 135,
		// 45 degrees left of its start at 180.
		Assert.Equal(135f, rig.eulerAngles.y, 1);
	}

	[Fact]
	public void CameraWithoutItsOwnCameraTurnsTheMainOneAcrossNorth()
	{
		Play.Start(Scenes.Battle);
		Transform main = Camera.main.transform;
		// Detached and reset, the main camera starts from yaw 0, so only this turn shows in its
		// angle.
		main.parent = null;
		main.rotation = Quaternion.identity;
		new GameObject("rig").AddComponent<CameraController>();

		// 20 degrees a second for one 0.02 s frame: 0.4 degrees to the left of north.
		CameraController.RotateCam(CameraController.MoveDirectiion.Left);
		Assert.Equal(359.6f, main.eulerAngles.y, 1);
	}

	[Fact]
	public void MusicMuteRestoresTheLastMutedValue()
	{
		Play.Start(Scenes.Menu);
		SettingsManager settings = Object.FindObjectOfType<SettingsManager>();
		// Muted and unmuted once (the mute path as SceneTests.SlidersSetSavedVolumesAndMuteRestores
		// checks it for the sounds); the button keeps 0.7.
		Play.Do("slider MusicSlider 0.7");
		Play.Do("click SettingsManager OnButtonMuteMusic");
		Play.Do("click SettingsManager OnButtonMuteMusic");

		// Dragged to zero, the button brings back the value it last muted.
		Play.Do("slider MusicSlider 0");
		Play.Do("click SettingsManager OnButtonMuteMusic");
		// Muting and unmuting left 0.7 as the value to restore. Muting from zero then unmutes to
		// that value, and the restored value is saved too.
		Assert.Equal(0.7f, settings.musicSlider.value);
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("musicVolume"));
	}

	[Fact]
	public void CustomizeRerollsANegativeChoiceAndWaitsWhileInactive()
	{
		Play.Start(Scenes.Battle);
		Bot hero = Play.Game.playerBots[1];
		CustomizeModelAbility customize = hero.GetAbility<CustomizeModelAbility>();
		GameObject a = customize.skins[0].animators[0].gameObject;
		GameObject b = customize.skins[1].animators[0].gameObject;
		customize.SetCustom(0);

		customize.AddDeactivator(hero);
		// While the ability is deactivated, the choice is only noted: the old skin stays shown.
		customize.SetCustom(1);
		Assert.True(a.activeSelf && !b.activeSelf);
		customize.RemoveDeactivator(hero);
		Assert.True(b.activeSelf && !a.activeSelf);
		// Reactivation shows the noted skin and hands its animator to the bot.
		Assert.Same(customize.skins[1].animators[0], hero.animators[0]);

		customize.SetCustom(-1);
		// A negative choice is replaced by a random valid index, and that skin is shown.
		Assert.InRange(customize.selected, 0, 1);
		Assert.True(customize.skins[customize.selected].animators[0].gameObject.activeSelf);
	}

	/// <summary> Hero 0's path finder with the first enemy as its target, standing still </summary>
	private static PathFindAbility StandingPathFinder()
	{
		Play.Start(Scenes.Battle);
		Bot hero = Play.Game.playerBots[0];
		PathFindAbility path = hero.GetAbility<PathFindAbility>();
		path.SetTarget(hero, Play.Game.enemies[0].transform);
		// Marked as reached, so the bot does not move towards the enemy.
		path.targetReached = true;
		return path;
	}

	[Fact]
	public void TrySearchPathWaitsOutTheRepathRate()
	{
		// Standing still: only the timing is watched.
		PathFindAbility path = StandingPathFinder();

		Assert.Equal(path.repathRate, path.TrySearchPath());
		// The first call searched at once and found a path.
		Assert.True(path.pathLenth > 0);
		Play.Do("wait 0.2");
		// The return value is the time left until the next search: the repath rate less the 0.2 s
		// waited.
		Assert.Equal(path.repathRate - 0.2f, path.TrySearchPath(), 3);
		path.canSearch = false;
		Play.Do("wait 0.6");
		// With searching switched off, the call returns 0.
		Assert.Equal(0f, path.TrySearchPath());
	}

	[Fact]
	public void DeactivatedPathFindingStopsSearching()
	{
		PathFindAbility path = StandingPathFinder();
		// The ability's object stays active, so only the ability itself can stop its search loop.
		path.disableAbilityItself = false;
		path.AddDeactivator(Play.Game);
		int searches = 0;
		// Every finished search raises the seeker's path callback, so this counts the searches.
		path.GetComponent<Seeker>().pathCallback += p => searches++;

		Play.Do("wait 1");
		Assert.Equal(0, searches);
	}

	[Fact]
	public void SetTargetResetsReachedOnlyForANewTargetOrRequester()
	{
		Play.Start(Scenes.Battle);
		Bot hero = Play.Game.playerBots[0];
		PathFindAbility path = hero.GetAbility<PathFindAbility>();
		Transform first = Play.Game.enemies[0].transform;
		Transform second = Play.Game.enemies[1].transform;

		path.SetTarget(hero, first);
		path.targetReached = true;
		// The same requester and the same target leave the reached flag as it was.
		path.SetTarget(hero, first);
		Assert.True(path.targetReached);
		// A different requester resets the flag, even for the same target.
		path.SetTarget(Play.Game, first);
		Assert.False(path.targetReached);
		path.targetReached = true;
		path.SetTarget(Play.Game, second);
		Assert.False(path.targetReached);
		// With no requester every call resets, even for the same target.
		path.SetTarget(null, second);
		path.targetReached = true;
		path.SetTarget(null, second);
		Assert.False(path.targetReached);
	}
}
