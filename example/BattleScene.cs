using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 2, Battle: a grid of waypoint tiles, the spawns, a top-down camera rig, the path graph,
/// the gameplay controller with its UI, the cheats and the controls panel.
/// </summary>
public static class BattleScene
{
	/// <summary> The grid: tiles at x = 0..Width-1, z = 0..Depth-1 </summary>
	public const int Width = 7;
	public const int Depth = 5;

	/// <summary> The player's squad stands on the far row, the enemies on the near one </summary>
	public static readonly int[] SpawnColumns = { 2, 3, 4 };
	public const int PlayerRow = Depth - 1;
	public const int EnemyRow = 0;

	public static void Build()
	{
		// Roots are laid out inactive and woken in order at the end, as a scene load does:
		// AstarPath before GameplayController, whose Awake looks it up.
		GameObject map = Layout.Object("Map", null, false);
		int mapLayer = LayerMask.NameToLayer("Map");
		for (int x = 0; x < Width; x++)
		{
			for (int z = 0; z < Depth; z++)
			{
				GameObject tile = Layout.Object("WayPoint " + x + "," + z, map.transform);
				tile.transform.position = new Vector3(x, 0, z);
				tile.tag = "WayPoint";
				tile.layer = mapLayer;
				tile.AddComponent<WayPoint>();
				// A gap between the boxes, so a small feet trigger touches one tile at a time and
				// passes between two tiles at their corners.
				tile.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.2f, 0.6f);
				tile.AddComponent<MeshRenderer>().sharedMaterial = Art.Tile;
			}
		}

		GameObject spawns = Layout.Object("Spawns", null, false);
		Transform[] playerSpawns = new Transform[SpawnColumns.Length];
		Transform[] enemySpawns = new Transform[SpawnColumns.Length];
		for (int i = 0; i < SpawnColumns.Length; i++)
		{
			// Each squad faces the other.
			playerSpawns[i] = Layout.Object("PlayerSpawn" + i, spawns.transform).transform;
			playerSpawns[i].position = new Vector3(SpawnColumns[i], 0, PlayerRow);
			playerSpawns[i].rotation = Quaternion.Euler(0, 180, 0);
			enemySpawns[i] = Layout.Object("EnemySpawn" + i, spawns.transform).transform;
			enemySpawns[i].position = new Vector3(SpawnColumns[i], 0, EnemyRow);
		}

		// The camera rig above the grid's centre. Its yaw is 180, so the player's squad shows at
		// the bottom of the screen; the child camera looks straight down.
		Vector3 centre = new Vector3((Width - 1) / 2f, 20, (Depth - 1) / 2f);
		GameObject bounds = Layout.Object("CameraBounds", null, false);
		GameObject leftBottom = Layout.Object("LeftBottom", bounds.transform);
		leftBottom.transform.position = new Vector3(0, centre.y, 0);
		GameObject rightTop = Layout.Object("RightTop", bounds.transform);
		rightTop.transform.position = new Vector3(Width - 1, centre.y, Depth - 1);

		GameObject rig = Layout.Object("CameraRig", null, false);
		rig.transform.position = centre;
		rig.transform.rotation = Quaternion.Euler(0, 180, 0);
		GameObject cameraObject = Layout.Object("Main Camera", rig.transform);
		cameraObject.tag = "MainCamera";
		cameraObject.transform.localRotation = Quaternion.Euler(90, 0, 0);
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 5;
		CameraController cameraController = rig.AddComponent<CameraController>();
		cameraController.cameraTransform = rig.transform;
		Layout.SetField(cameraController, "leftBottomPosition", leftBottom.transform);
		Layout.SetField(cameraController, "rightTopPosition", rightTop.transform);

		GameObject astar = Layout.Object("AstarPath", null, false);
		astar.AddComponent<AstarPath>();

		// The UI.
		GameObject canvas = Layout.Ui("Canvas", null, false);
		canvas.AddComponent<Canvas>();

		GameObject animalsButtons = Layout.Ui("AnimalsButtons", canvas.transform);
		GameObject[] selectIcons = new GameObject[SpawnColumns.Length];
		for (int i = 0; i < SpawnColumns.Length; i++)
		{
			GameObject button = Layout.Button("SelectButton" + i, animalsButtons.transform);
			selectIcons[i] = Layout.Ui("SelectIcon" + i, button.transform, false);
			selectIcons[i].AddComponent<Image>();
		}
		Layout.Button("EndTurnButton", canvas.transform);
		Layout.Button("PauseButton", canvas.transform);

		GameObject winPanel = Layout.Ui("WinPanel", canvas.transform, false);
		Text rewardText = Layout.Text("RewardText", winPanel.transform, "0");
		Text recordsText = Layout.Text("RecordsText", winPanel.transform, "Battles: #", false);
		GameObject shopButton = Layout.Button("ShopButton", winPanel.transform);
		GameObject continueButton = Layout.Button("ContinueButton", winPanel.transform);
		GameObject exitButtonWin = Layout.Button("ExitButtonWin", winPanel.transform, false);

		GameObject losePanel = Layout.Ui("LosePanel", canvas.transform, false);
		GameObject rewardButtonContainer = Layout.Ui("RewardButtonContainer", losePanel.transform, false);
		Layout.Button("RewardButton", rewardButtonContainer.transform);
		GameObject replayButton = Layout.Button("ReplayButton", losePanel.transform);
		GameObject levelsButton = Layout.Button("LevelsButton", losePanel.transform);
		GameObject exitButtonLose = Layout.Button("ExitButtonLose", losePanel.transform, false);

		GameObject controlsPanel = Layout.Ui("ControlsPanel", canvas.transform);
		controlsPanel.AddComponent<EmptyCanvasRenderer>();
		controlsPanel.AddComponent<ControlsPanel>();
		GameObject controlsButton = Layout.Ui("ControlsButton", canvas.transform);
		controlsButton.AddComponent<Image>();
		controlsButton.AddComponent<ControlsButton>();

		GameObject controllerObject = Layout.Object("GameplayController", null, false);
		GameplayController controller = controllerObject.AddComponent<GameplayController>();
		controller.playerBotPrefabs = BotPrefabs.PlayerBots;
		controller.enemyBotPrefabs = BotPrefabs.EnemyBots;
		controller.playerSpawns = playerSpawns;
		controller.enemySpawns = enemySpawns;
		controller.tapMask = LayerMask.GetMask("Default", "Map");
		controller.losePanel = losePanel;
		controller.rewardButtonContainer = rewardButtonContainer;
		controller.notFinalButtons = new[] { replayButton, levelsButton };
		controller.exitButtonLose = exitButtonLose;
		controller.winPanel = winPanel;
		controller.rewardText = rewardText;
		controller.recordsText = recordsText;
		controller.shopButton = shopButton;
		controller.continueButton = continueButton;
		controller.exitButtonWin = exitButtonWin;
		controller.selectIcons = selectIcons;
		controller.animalsButtons = animalsButtons;

		GameObject cheats = Layout.Object("Cheats", null, false);
		cheats.AddComponent<Cheats>();

		foreach (GameObject root in new[] { map, spawns, bounds, rig, astar, canvas, controllerObject, cheats })
		{
			root.SetActive(true);
		}
	}
}
