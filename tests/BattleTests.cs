/*
 * Drives the battle scene and checks its state afterwards: Play.Start opens the scene, and Play.Do
 * plays text commands such as taps, waits, loads and button clicks. The checks cover the squads,
 * the selection highlights, moves, attacks, deaths, turn order, the result panels, saved
 * PlayerPrefs, pause, scene changes, health bars and sounds. The second argument of Play.Start is
 * the seed, as the comment in BattleSoundsPlay has it. With seed 1 the player moves first; with
 * seed 2 the enemies do. Many asserts depend on the exact time that the wait commands let pass, so
 * changing animation or turn delays can shift them.
 */
using System.Linq;
using AnalyticsPack;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// What the player does in the battle scene, played through the start's scene and commands.
/// </summary>
public class BattleTests
{
	/// <summary>
	/// Read again on each use, because loading a scene replaces the controller;
	/// ResultButtonsLoadTheirScene shows the old one comparing equal to null.
	/// </summary>
	private static GameplayController Game
	{
		get { return Play.Game; }
	}

	private static Bot Hero(int i)
	{
		return Game.playerBots[i];
	}

	private static Bot Enemy(int i)
	{
		return Game.enemies[i];
	}

	private static int Hp(Bot bot)
	{
		return bot.GetAbility<Health>().Value;
	}

	private static WayPoint Tile(int x, int z)
	{
		// Finds a tile by its grid coordinates through its child name under Map. Transform.Find
		// matches direct children only. A missing tile gives a null Transform, so the GetComponent
		// call throws NullReferenceException.
		return GameObject.Find("Map").transform.Find("WayPoint " + x + "," + z).GetComponent<WayPoint>();
	}

	private static string[] Lit()
	{
		// A tile counts as lit only when its renderer's shared material is the highlight asset
		// itself. Substring(9) cuts off the nine-character "WayPoint " prefix, so "WayPoint 3,4"
		// becomes "3,4".
		return Object.FindObjectsOfType<WayPoint>().Where(w => w.GetComponent<Renderer>().sharedMaterial == Art.Highlight)
			.Select(w => w.name.Substring(9)).ToArray();
	}

	private static bool Playing(string clip)
	{
		// Compares clip names rather than clip assets, and checks every AudioSource in the scene.
		return Object.FindObjectsOfType<AudioSource>().Any(s => s.isPlaying && s.clip != null && s.clip.name == clip);
	}

	/// <summary> Hits the bot as an attack of `by` would land, until it is dead </summary>
	private static void Kill(Bot bot, Bot by)
	{
		Health health = bot.GetAbility<Health>();
		// The loop is capped at 20 blows of 1000, so a bot that keeps dodging or refusing damage
		// ends the loop instead of hanging it. Callers then assert on what dying did.
		for (int i = 0; i < 20 && health.Value > 0; i++)
		{
			health.TryDamage(by, "test", 1000, true);
		}
	}

	private static void KillAll(Bot[] bots, Bot by)
	{
		foreach (Bot bot in bots)
		{
			Kill(bot, by);
		}
	}

	[Fact]
	public void BattleStartSpawnsSquadsAndPlaysMusic()
	{
		// Seed 1 opens on the player's turn and seed 2 on the enemies' turn.
		Play.Start(Scenes.Battle, 1);
		Assert.True(Game.isPlayerTurn);
		Play.Start(Scenes.Battle, 2);
		Assert.False(Game.isPlayerTurn);

		// With NewGame at 1, loading scene 2 builds a fresh squad: ids 0..2, damage upgrade 0
		// saved for each hero, and NewGame moved on to 2. At CurrentLevel 3, every enemy shares
		// one six-letter name prefix and has 3 stat levels in total.
		PlayerPrefs.SetInt("NewGame", 1);
		PlayerPrefs.SetInt("CurrentLevel", 3);
		Play.Do("load 2");
		Assert.Equal(new[] { 0, 1, 2 }, Game.playerBots.Select(b => b.id));
		Assert.Equal(new[] { "HeroA(Clone)", "HeroB(Clone)", "HeroA(Clone)" }, Game.playerBots.Select(b => b.name));
		Assert.Equal(0, PlayerPrefs.GetInt("PlayerBot_2_Damage", -1));
		Assert.Equal(2, PlayerPrefs.GetInt("NewGame"));
		Assert.Single(Game.enemies.Select(e => e.name.Substring(0, 6)).Distinct());
		Assert.All(Game.enemies, e => Assert.Equal(3, e.GetAbilities<StatAbility>().Sum(s => s.level)));
		Assert.Equal(35, Object.FindObjectOfType<AstarPath>().nodes.Count);
		Assert.True(Playing("GameMusic"));

		// The saved damage level of 2 for hero 1 takes effect on the next load, where it raises
		// that hero's Damage maximum to 40.
		PlayerPrefs.SetInt("PlayerBot_1_Damage", 2);
		Play.Do("load 2");
		Assert.Equal(40, Hero(1).GetAbility<Damage>().maxValue);
	}

	[Fact]
	public void SelectShowsIconAndFreeWaypointsInReach()
	{
		Play.Start(Scenes.Battle, 1);
		// The tap on 3,4 selects hero 1: its icon shows, and the twelve free tiles in its reach
		// are lit.
		Play.Do("tap 3 4");
		Assert.True(Game.selectIcons[1].activeSelf);
		Assert.Equal(new[] { "1,2", "1,3", "1,4", "2,2", "2,3", "3,2", "3,3", "4,2", "4,3", "5,2", "5,3", "5,4" }, Lit().OrderBy(n => n));

		// Select button 0 moves the selection to hero 0. Only icon 0 stays on, and the lit set
		// follows the new hero: it now reaches 0,2 but no longer 5,2.
		Play.Do("click GameplayController OnSelectButton 0");
		Assert.True(Game.selectIcons[0].activeSelf);
		Assert.False(Game.selectIcons[1].activeSelf);
		Assert.Contains("0,2", Lit());
		Assert.DoesNotContain("5,2", Lit());
	}

	[Fact]
	public void MoveWalksToTheTappedWaypointForItsPoints()
	{
		Play.Start(Scenes.Battle, 1);
		Bot hero = Hero(2);
		Play.Do("tap 4 4");
		// 4,1 is out of reach, so a second later hero 2 still stands on 4,4.
		Play.Do("tap 4 1");
		Play.Do("wait 1");
		Assert.Equal(new Vector3(4, 0, 4), hero.transform.position);

		// One step to 5,3 costs one of the two points and moves the tile occupant from 4,4 to 5,3.
		Play.Do("tap 5 3");
		Play.Do("wait 2");
		Assert.Equal(1, hero.ActionPoints);
		Assert.Equal(hero, Tile(5, 3).currentAnimal);
		Assert.Null(Tile(4, 4).currentAnimal);
		// One point left: the reach shrank to the next tiles.
		Assert.DoesNotContain("5,1", Lit());
		Assert.Contains("5,2", Lit());

		Play.Do("tap 5 2");
		Play.Do("wait 2");
		Assert.Equal(0, hero.ActionPoints);
		Assert.Equal(new Vector3(5, 0, 2), hero.transform.position);
		// Faces the nearest enemy, at (4, 0).
		Assert.InRange(hero.transform.eulerAngles.y, 200, 212);

		// Two across and one forward, on both points.
		Play.Do("tap 2 4");
		// The two-tile move spends both points and takes longer to walk, hence the wait of 3.
		Play.Do("tap 0 3");
		Play.Do("wait 3");
		Assert.Equal(new Vector3(0, 0, 3), Hero(0).transform.position);
	}

	[Fact]
	public void AttackHitsAnEnemyInReachAndOnlyTargetsOneOutOfReach()
	{
		Play.Start(Scenes.Battle, 2);
		// With seed 2 the enemies play first; after ten seconds the turn is back with the player.
		Play.Do("wait 10");
		Assert.True(Game.isPlayerTurn);
		Bot hero = Hero(1);
		// Tapping the enemy on 2,2, out of reach, only makes it hero 1's target and turns the hero
		// toward it. No damage is dealt and no points are spent.
		Play.Do("tap 3 4");
		Play.Do("tap 2 2");
		Play.Do("wait 1");
		Assert.Equal(Enemy(0), hero.GetAbility<ManualBotControl>().CurrentEnemy);
		Assert.Equal(100, Hp(Enemy(0)));
		Assert.Equal(2, hero.ActionPoints);
		Assert.InRange(hero.transform.eulerAngles.y, 200, 215);

		// After one step to 3,3, the enemy on 3,2 is in reach. The blow lands between 0.2 s after
		// the tap and the next check, taking 25 to 35 of 100 health. The move and the attack
		// together use up both points.
		Play.Do("tap 3 3");
		Play.Do("wait 2");
		Play.Do("tap 3 2");
		Assert.Equal(100, Hp(Enemy(1)));
		Play.Do("wait 0.2");
		Assert.InRange(Hp(Enemy(1)), 65, 75);
		Assert.Equal(0, hero.ActionPoints);
	}

	[Fact]
	public void DeathSwitchesTheBotOffAndOpensTheResultLater()
	{
		Play.Start(Scenes.Battle, 1);
		Bot enemy = Enemy(1);
		// Death sets the animator's dead flag, switches off every ability, frees tile 3,0 and
		// counts one dead enemy. A hero's death is counted separately as a dead ally.
		enemy.GetAbility<Health>().damagedEffects = null;
		Kill(enemy, Hero(1));
		Assert.True(enemy.animators[0].GetBool("dead"));
		Assert.All(enemy.abilities, a => Assert.False(a.active));
		Assert.Null(Tile(3, 0).currentAnimal);
		Assert.Equal(1, Game.DeadEnemies);
		Kill(Hero(0), enemy);
		Assert.Equal(1, Game.DeadAllies);

		Kill(Enemy(0), Hero(1));
		Kill(Enemy(2), Hero(1));
		// With every enemy dead, the win panel opens about 3 s later: it is still shut at 2.9 s
		// and open by 3.1 s.
		Play.Do("wait 2.9");
		Assert.False(Game.winPanel.activeSelf);
		Play.Do("wait 0.2");
		Assert.True(Game.winPanel.activeSelf);
	}

	[Fact]
	public void EndTurnLetsEachEnemyActThenRefillsThePlayersPoints()
	{
		Play.Start(Scenes.Battle, 1);
		Play.Do("tap 3 4");
		Play.Do("tap 3 3");
		Play.Do("wait 2");
		// Ending the turn hides the bot buttons, and the enemies act one at a time. Enemy 0 starts
		// moving between 0.9 and 1.3 s, while enemy 1 is still in its row.
		Play.Do("click GameplayController OnEndTurnButton");
		Assert.False(Game.isPlayerTurn);
		Assert.False(Game.animalsButtons.activeSelf);
		Play.Do("wait 0.9");
		Assert.Equal(0, Enemy(0).transform.position.z);
		Play.Do("wait 0.4");
		Assert.True(Enemy(0).transform.position.z > 0);
		Assert.Equal(0, Enemy(1).transform.position.z);

		Play.Do("wait 15");
		Assert.True(Game.isPlayerTurn);
		Assert.True(Game.animalsButtons.activeSelf);
		// When the turn returns, every hero has 2 points again and every enemy has moved forward.
		Assert.All(Game.playerBots, b => Assert.Equal(2, b.ActionPoints));
		Assert.All(Game.enemies, e => Assert.True(e.transform.position.z > 0));
	}

	[Fact]
	public void TurnsCountOnlyTheLivingBots()
	{
		Play.Start(Scenes.Battle, 1);
		// Hero 0 and enemy 0 are dead, so each side's turn must end after its two living bots are
		// done. The player's turn ends once two moves spend both remaining heroes' points, with no
		// end-turn click. The enemies' turn ends on enemies 1 and 2, which finish with 0 points.
		Kill(Hero(0), Enemy(0));
		Kill(Enemy(0), Hero(1));
		Play.Do("tap 3 4");
		Play.Do("tap 3 2");
		Play.Do("wait 3");
		Assert.True(Game.isPlayerTurn);
		Play.Do("tap 4 4");
		Play.Do("tap 4 2");
		Play.Do("wait 3");
		Assert.False(Game.isPlayerTurn);

		Play.Do("wait 15");
		Assert.True(Game.isPlayerTurn);
		Assert.Equal(new[] { 0, 0 }, new[] { Enemy(1).ActionPoints, Enemy(2).ActionPoints });
	}

	[Fact]
	public void EndTurnStartsTheNextTurnsCountAfresh()
	{
		Play.Start(Scenes.Battle, 1);
		// Points spent before ending a turn must not carry over. After the enemies' turn, zeroing
		// hero 1 alone must not end the fresh player turn.
		Hero(0).ActionPoints = 0;
		Hero(2).ActionPoints = 0;
		Play.Do("click GameplayController OnEndTurnButton");
		Play.Do("wait 15");
		Hero(1).ActionPoints = 0;
		Assert.True(Game.isPlayerTurn);
	}

	[Fact]
	public void EnemiesWalkToTheNearestHeroAttackItAndTurnToAnAttacker()
	{
		Play.Start(Scenes.Battle, 2);
		Play.Do("wait 10");
		// After their first turn with seed 2, the enemies stand on 2,2, 3,2 and 4,2.
		Assert.Equal(new[] { new Vector3(2, 0, 2), new Vector3(3, 0, 2), new Vector3(4, 0, 2) }, Game.enemies.Select(e => e.transform.position));

		// The attack is started directly through the ability rather than by a tap. The hurt enemy
		// turns toward hero 0, to a heading of 310 to 320 degrees.
		Hero(0).GetAbility<AttackAbility>().AttackAnimal(Enemy(2));
		Play.Do("wait 1.5");
		Assert.True(Hp(Enemy(2)) < 100);
		Assert.InRange(Enemy(2).transform.eulerAngles.y, 310, 320);

		Play.Do("click GameplayController OnEndTurnButton");
		Play.Do("wait 10");
		Assert.True(Game.isPlayerTurn);
		// At least one enemy blow landed in the next enemy turn, so total hero health falls below
		// 3 × 100.
		Assert.True(Game.playerBots.Sum(Hp) < 300);
	}

	[Fact]
	public void AHeroKilledInsideAnEnemysReachCountsOnce()
	{
		Play.Start(Scenes.Battle, 2);
		Play.Do("wait 10");
		Play.Do("tap 3 4");
		Play.Do("tap 3 3");
		Play.Do("wait 2");
		Play.Do("click GameplayController OnEndTurnButton");
		// The corpse's new collider enters the enemies' triggers in their turn.
		Kill(Hero(1), Enemy(1));
		// Only one dead ally is counted, and with two heroes alive the lose panel stays shut.
		Play.Do("wait 3.5");
		Assert.Equal(1, Game.DeadAllies);
		Assert.False(Game.losePanel.activeSelf);
	}

	/// <summary>
	/// An uncaptured level pays 250 and an already captured one pays half, 125. Either way the
	/// level is marked captured, NextLevel becomes 3 and one battle is counted.
	/// </summary>
	[Theory]
	[InlineData(0, 250)]
	[InlineData(1, 125)]
	public void WinPaysTheLevelsRewardAndOpensNextLevel(int captured, int reward)
	{
		Play.Start(Scenes.Battle, 1);
		PlayerPrefs.SetInt("CurrentLevel", 2);
		PlayerPrefs.SetInt("2_LevelCaptured", captured);
		PlayerPrefs.SetInt("Money", 100);
		KillAll(Game.enemies.ToArray(), Hero(0));
		Play.Do("wait 3.1");
		Assert.True(Game.winPanel.activeSelf);
		Assert.Equal(reward.ToString(), Game.rewardText.text);
		Assert.Equal(100 + reward, PlayerPrefs.GetInt("Money"));
		Assert.Equal(1, PlayerPrefs.GetInt("2_LevelCaptured"));
		Assert.Equal(3, PlayerPrefs.GetInt("NextLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("BattlesCount"));
		Assert.False(Game.recordsText.gameObject.activeSelf);
		Assert.True(Game.continueButton.activeSelf);
		Assert.True(Playing("WinSound"));
	}

	[Fact]
	public void WinningLevelTenShowsTheRecordAndWipesProgress()
	{
		Play.Start(Scenes.Battle, 1);
		PlayerPrefs.SetInt("CurrentLevel", 10);
		PlayerPrefs.SetInt("BattlesCount", 6);
		PlayerPrefs.SetInt("Money", 900);
		// Level 10 is final. Winning it shows the battle count, 6 saved plus this one, and offers
		// exit instead of continue. It also deletes every saved key but Reset.
		Play.Do("load 2");
		KillAll(Game.enemies.ToArray(), Hero(0));
		Play.Do("wait 3.1");
		Assert.True(Game.recordsText.gameObject.activeSelf);
		Assert.Equal("Battles: 7", Game.recordsText.text);
		Assert.False(Game.continueButton.activeSelf);
		Assert.True(Game.exitButtonWin.activeSelf);
		Assert.Equal(new[] { "Reset" }, PlayerPrefs.Keys);
	}

	[Fact]
	public void LosingLevelTenResetsAndMainMenuWipesProgress()
	{
		Play.Start(Scenes.Battle, 1);
		PlayerPrefs.SetInt("CurrentLevel", 10);
		PlayerPrefs.SetInt("10_LevelCaptured", 1);
		PlayerPrefs.SetInt("BattlesCount", 1);
		// Losing level 10 sets CurrentLevel back to 0, uncaptures the level and sets Tutorial_2.
		// Only the exit button is offered.
		KillAll(Game.playerBots, Enemy(0));
		Play.Do("wait 3.1");
		Assert.True(Game.losePanel.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentLevel", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("10_LevelCaptured", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial_2"));
		Assert.True(Game.exitButtonLose.activeSelf);
		Assert.All(Game.notFinalButtons, b => Assert.False(b.activeSelf));
		Assert.True(Playing("LoseSound"));

		// Leaving for the main menu after that final loss sets Reset and wipes the other progress
		// keys, such as BattlesCount.
		Play.Do("click GameplayController ToMainMenu");
		Play.Do("wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("Reset"));
		Assert.False(PlayerPrefs.HasKey("BattlesCount"));
	}

	[Fact]
	public void LosingAnEarlierLevelKeepsProgressOnMainMenu()
	{
		Play.Start(Scenes.Battle, 1);
		PlayerPrefs.SetInt("CurrentLevel", 3);
		PlayerPrefs.SetInt("Money", 300);
		// Losing an earlier level keeps every result button, and leaving for the menu keeps Money.
		KillAll(Game.playerBots, Enemy(0));
		Play.Do("wait 3.1");
		Assert.All(Game.notFinalButtons, b => Assert.True(b.activeSelf));
		Assert.False(Game.exitButtonLose.activeSelf);
		Play.Do("click GameplayController ToMainMenu");
		Play.Do("wait 0.1");
		Assert.Equal(300, PlayerPrefs.GetInt("Money"));
	}

	[Fact]
	public void MainMenuBeforeTheLosePanelKeepsProgress()
	{
		Play.Start(Scenes.Battle, 1);
		PlayerPrefs.SetInt("Money", 300);
		KillAll(Game.playerBots, Enemy(0));
		// Leaving right after the deaths, before the lose panel has opened, keeps progress as
		// well.
		Play.Do("click GameplayController ToMainMenu");
		Assert.Equal(300, PlayerPrefs.GetInt("Money"));
	}

	[Fact]
	public void PauseStopsAndRestartsTime()
	{
		Play.Start(Scenes.Battle, 1);
		// Pausing sets timeScale to 0, so a second of frames leaves Time.time unchanged, and
		// analytics records the pause window. Pausing again restores both.
		Play.Do("click GameplayController OnPauseButton");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(Menu.PauseWindow, MonoSingleton<Analytics>.Instance.currentMenu);
		float time = Time.time;
		Play.Do("wait 1");
		Assert.Equal(time, Time.time);

		Play.Do("click GameplayController OnPauseButton");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(Menu.GameWindow, MonoSingleton<Analytics>.Instance.currentMenu);
	}

	[Theory]
	[InlineData("OnReplayButton", 2, -1)]
	[InlineData("OnContinueButton", 1, 2)]
	[InlineData("OnShopButton", 1, 1)]
	[InlineData("ToMainMenu", 1, 0)]
	public void ResultButtonsLoadTheirScene(string button, int scene, int menuState)
	{
		// Pausing first shows that each button restores timeScale to 1. Replay loads scene 2
		// without writing TargetMenuState, hence the -1 default. The other buttons load scene 1
		// with menu states 2, 1 and 0, and the old controller compares equal to null once its
		// scene is gone.
		Play.Start(Scenes.Battle, 1);
		GameplayController old = Game;
		Play.Do("click GameplayController OnPauseButton");
		Play.Do("click GameplayController " + button);
		Play.Do("wait 0.1");
		Assert.Equal(scene, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(menuState, PlayerPrefs.GetInt("TargetMenuState", -1));
		Assert.Equal(1, Time.timeScale);
		Assert.True(old == null);
	}

	[Fact]
	public void HealthBarEasesToHealthAndPointsShowOnPlayersTurn()
	{
		Play.Start(Scenes.Battle, 1);
		Bot hero = Hero(0);
		HealthBarAbility bar = hero.GetAbility<HealthBarAbility>();
		Canvas healthBar = hero.GetComponentsInChildren<Canvas>().First(c => c != bar.energyCanvas);
		UnityEngine.UI.Image fill = healthBar.GetComponentInChildren<UnityEngine.UI.Image>();
		// Taking 50 of 100 health makes the fill ease from 1 toward 0.5: it is partway there after
		// 0.2 s and at about 0.5 after 3 s. The bar faces along the main camera's forward.
		Assert.True(hero.GetAbility<Health>().TryDamage(Enemy(0), "test", 50, true));
		Play.Do("wait 0.2");
		Assert.InRange(fill.fillAmount, 0.55f, 0.9f);
		Play.Do("wait 3");
		Assert.InRange(fill.fillAmount, 0.49f, 0.51f);
		Assert.True(Vector3.Angle(healthBar.transform.forward, Camera.main.transform.forward) < 1);

		// The points canvas shows the hero's 2 points on the player's turn, hides when the turn
		// ends and shows again when the turn comes back.
		Assert.True(bar.energyCanvas.gameObject.activeSelf);
		Assert.Equal("2", bar.energyCanvas.GetComponentInChildren<UnityEngine.UI.Text>().text);
		Play.Do("click GameplayController OnEndTurnButton");
		Assert.False(bar.energyCanvas.gameObject.activeSelf);
		Play.Do("wait 12");
		Assert.True(Game.isPlayerTurn);
		Assert.True(bar.energyCanvas.gameObject.activeSelf);
	}

	[Fact]
	public void BattleSoundsPlay()
	{
		Play.Start(Scenes.Battle, 1);
		// No step sound plays while the heroes stand idle for the first second. Walking plays
		// Step1 or Step2, and starting an attack plays Attack at once.
		Assert.DoesNotContain("Step", Play.Do("wait 1"));
		Play.Do("tap 3 4");
		Play.Do("tap 3 3");
		Play.Do("wait 0.3");
		Assert.True(Playing("Step1") || Playing("Step2"));
		Play.Do("wait 2");

		Bot enemy = Enemy(1);
		Hero(1).GetAbility<AttackAbility>().AttackAnimal(enemy);
		Assert.True(Playing("Attack"));
		Play.Do("wait 0.3");
		// Seed 1: this blow is dodged, the next one hits; only an attack plays the hit sound.
		Assert.True(Playing("Dodge"));
		Hero(1).GetAbility<AttackAbility>().AttackAnimal(enemy);
		Play.Do("wait 0.3");
		Assert.True(Hp(enemy) < 100);
		Assert.True(Playing("Hit"));
		// The killing blow plays the death sound.
		Kill(enemy, Hero(1));
		Assert.True(Playing("Death"));
	}
}
