using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bot prefabs, as the prefab files hold them: a root Bot with its controller, body and
/// models, each ability on its own child, and three trigger boxes (reach, attack, feet).
/// </summary>
public static class BotPrefabs
{
	public const int MaxActionPoints = 2;

	public static Bot[] PlayerBots;
	public static Bot[] EnemyBots;
	public static Canvas HealthBarCanvas;
	public static Canvas ActionPointsCanvas;
	public static GameObject DamageEffect;

	public static void Create()
	{
		HealthBarCanvas = BarCanvas("HealthBarCanvas", "Bar", "Fill", false);
		ActionPointsCanvas = BarCanvas("ActionPointsCanvas", "Panel", "PointsText", true);
		DamageEffect = Engine.NewPrefab("DamageEffect");

		PlayerBots = new[] { Make("HeroA", Animal.Side.Hero, false), Make("HeroB", Animal.Side.Hero, true) };
		EnemyBots = new[] { Make("EnemyA", Animal.Side.Enemie, false), Make("EnemyB", Animal.Side.Enemie, true) };
	}

	/// <summary>
	/// A world-space canvas prefab holding child/child with an Image (a filled bar) or a Text.
	/// </summary>
	private static Canvas BarCanvas(string name, string child, string leaf, bool text)
	{
		GameObject root = Engine.NewPrefab(name);
		root.AddComponent<RectTransform>();
		Canvas canvas = root.AddComponent<Canvas>();
		GameObject middle = Layout.Ui(child, root.transform);
		GameObject end = Layout.Ui(leaf, middle.transform);
		((RectTransform)end.transform).sizeDelta = new Vector2(100, 10);
		if (text)
		{
			end.AddComponent<Text>().text = "0";
		}
		else
		{
			Image fill = end.AddComponent<Image>();
			fill.type = Image.Type.Filled;
			fill.fillAmount = 1;
		}
		return canvas;
	}

	/// <summary>
	/// One bot prefab. Hero bots are the player's (ManualBotControl, a reach trigger and the
	/// action points canvas); Enemie bots have BotControl. Skins are two materials on one model,
	/// or two models.
	/// </summary>
	private static Bot Make(string name, Animal.Side side, bool modelSkins)
	{
		GameObject root = Engine.NewPrefab(name);
		Bot bot = root.AddComponent<Bot>();
		bot.side = side;
		bot.maxActionPoints = MaxActionPoints;
		// The player's bots are told when to face their target (ManualBotControl); enemies always
		// face theirs while standing.
		bot.mustLookOnTarget = side == Animal.Side.Enemie;

		CharacterController cc = root.AddComponent<CharacterController>();
		cc.center = new Vector3(0, 0.5f, 0);
		cc.height = 1;
		cc.radius = 0.3f;
		Rigidbody rb = root.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		rb.useGravity = false;

		// Models: each an Animator with a renderer.
		List<Animator> models = new List<Animator>();
		for (int i = 0; i < (modelSkins ? 2 : 1); i++)
		{
			GameObject model = Layout.Object(modelSkins ? "Model" + (char)('A' + i) : "Model", root.transform);
			model.AddComponent<MeshRenderer>().sharedMaterials = new[] { Art.SkinA };
			models.Add(model.AddComponent<Animator>());
		}
		bot.animators = new List<Animator> { models[0] };

		// Triggers, on the Ignore Raycast layer so a tap passes through them.
		PlayerTriggerCollider reach = side == Animal.Side.Hero
			? Layout.Trigger("ReachTrigger", root.transform, new Vector3(2 * MaxActionPoints, 1, 2 * MaxActionPoints))
			: null;
		// The attack trigger reaches the eight neighbouring tiles whichever way either bot faces.
		PlayerTriggerCollider attackTrigger = Layout.Trigger("AttackTrigger", root.transform, new Vector3(2.6f, 1, 2.6f));
		// The feet reach from heel to toe, a little further back than forward: long enough to
		// bridge the gap between two tiles, straight or diagonal (the next tile is entered before
		// the last one is left), narrow enough to pass between two tiles when moving two across
		// and one forward.
		PlayerTriggerCollider feet = Layout.Trigger("FeetTrigger", root.transform, new Vector3(0.05f, 1, 0.85f));
		feet.GetComponent<BoxCollider>().center = new Vector3(0, 0, -0.05f);

		Health health = Ability<Health>("Health", root);
		Stat(health, 100, 20);
		health.attackedSounds = new[] { Art.Hit };
		health.deathSounds = new[] { Art.Death };
		health.damagedEffects = new[] { DamageEffect };

		Dodge dodge = Ability<Dodge>("Dodge", root);
		Stat(dodge, 10, 5);
		dodge.dodgeSounds = new[] { Art.Dodge };

		Damage damage = Ability<Damage>("Damage", root);
		Stat(damage, 30, 5);
		damage.randomRange = 5;

		AttackAbility attack = Ability<AttackAbility>("Attack", root);
		attack.trigger = attackTrigger;
		attack.actionSounds = new[] { Art.Attack };

		Ability<PathFindAbility>("PathFind", root);

		MoveAbility move = Ability<MoveAbility>("Move", root);
		move.moveSounds = new[] { Art.Step1, Art.Step2 };
		// Turns quickly for its pace, so it walks nearly straight from tile to tile.
		move.rotateSpeed = 720;

		HealthBarAbility bar = Ability<HealthBarAbility>("HealthBar", root);
		Layout.SetField(bar, "canvasHealthBar", HealthBarCanvas);
		if (side == Animal.Side.Hero)
		{
			Layout.SetField(bar, "canvasActionPoints", ActionPointsCanvas);
			bar.energyCanvasOffset = new Vector3(0, 0, -0.4f);
		}

		if (side == Animal.Side.Hero)
		{
			ManualBotControl control = Ability<ManualBotControl>("Control", root);
			control.trigger = reach;
			control.wayPointsTriggerCollider = feet;
			control.highlitedMaterial = Art.Highlight;
		}
		else
		{
			BotControl control = Ability<BotControl>("Control", root);
			control.triggerCollider = attackTrigger;
			control.wayPointsTriggerCollider = feet;
		}

		if (modelSkins)
		{
			CustomizeModelAbility customize = Ability<CustomizeModelAbility>("Customize", root);
			foreach (Animator model in models)
			{
				customize.skins.Add(new CustomizeModelAbility.Skin { animators = new List<Animator> { model } });
			}
		}
		else
		{
			CustomizeMaterialAbility customize = Ability<CustomizeMaterialAbility>("Customize", root);
			customize.RootForFind = models[0].transform;
			customize.skins = new[]
			{
				new CustomizeMaterialAbility.Skin { materials = new[] { Art.SkinA } },
				new CustomizeMaterialAbility.Skin { materials = new[] { Art.SkinB } }
			};
		}

		if (side == Animal.Side.Hero)
		{
			// A camera rig that the controls panel turns.
			GameObject rigX = Layout.Object("CamRigX", root.transform);
			GameObject rigY = Layout.Object("CamRigY", rigX.transform);
			RotateCamAbility rotate = Ability<RotateCamAbility>("RotateCam", root);
			rotate.camRigX = rigX.transform;
			rotate.camRigY = rigY.transform;
		}

		return bot;
	}

	private static T Ability<T>(string name, GameObject root) where T : Ability
	{
		return Layout.Object(name, root.transform).AddComponent<T>();
	}

	private static void Stat(StatAbility stat, int value, int perLevel)
	{
		stat.baseStats = value;
		stat.maxValue = value;
		stat.perLevelBonus = perLevel;
	}
}
