/*
 * Runs one turn-based battle scene. Awake spawns the player and enemy bots and hooks each bot's
 * OnEnergyEnded to OnActionPointsEnded, and Start scans the pathfinding graph and picks which side
 * goes first at random. TurnEded switches sides and refills action points. On the enemy turn,
 * SelectBotToMove and Update let the enemies act one at a time with a delay; on the player turn,
 * taps and buttons select bots, move them to waypoints or attack. The death-count setters start a
 * three-second timer, after which Update calls Win or Lose; these update PlayerPrefs progress,
 * money and the end panels before the buttons reload or leave the scene.
 */
using Pathfinding;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AnalyticsPack;

public class GameplayController : MonoBehaviour
{
    /// <summary>
    /// Longest time in seconds between touch Began and Ended that still counts as a tap; horizontal
    /// drags only rotate the camera once tapTime plus 0.1 seconds have passed since the touch
    /// began.
    /// </summary>
    public float tapTime = 0.1f;

    [Header("Prefabs")]
    public Bot[] enemyBotPrefabs;
    public Bot[] playerBotPrefabs;
    [Header("Bot spawning")]
    public Transform[] enemySpawns;
    public Transform[] playerSpawns;
    /// <summary>
    /// Rebuilt in Awake; each index matches the enemySpawns index the bot was placed at, and
    /// currentBot walks this list in that order.
    /// </summary>
    public List<Bot> enemies;
    /// <summary>
    /// Allocated in Awake with one slot per player spawn; the index equals the bot's id and is the
    /// index OnSelectButton uses, and its length is the count that a loss is checked against.
    /// </summary>
    public Bot[] playerBots;

    private GameObject enemiesContainer;
    private GameObject playerBotsContainer;
    [Header("Input settings")]
    public LayerMask tapMask;
    [ReadOnly]
    public bool isPlayerTurn;
    [ReadOnly]
    public bool canSelect = true;

    private int deadEnemies;
    public int DeadEnemies
    {
        get
        {
            return deadEnemies;
        }
        set
        {
            deadEnemies = value;
            // Once the dead count reaches the number of enemies, selection is blocked and
            // endGameTime starts the delay that Update turns into Win.
            if (deadEnemies >= enemies.Count)
            {
                endGameTime = Time.time;
                canSelect = false;
            }
        }
    }
    private int deadAllies;
    public int DeadAllies
    {
        get
        {
            return deadAllies;
        }
        set
        {
            deadAllies = value;
            if (deadAllies >= playerBots.Length)
            {
                // finalLose decides whether ToMainMenu wipes all progress; it is true only when
                // the current level is 10.
                finalLose = PlayerPrefs.GetInt("CurrentLevel") == 10;
                endGameTime = Time.time;
                canSelect = false;
            }
        }
    }

    [Header("GUI")]
    //lose panel
    [Header("lose panel")]
    public GameObject losePanel;
    public GameObject rewardButtonContainer;
    public GameObject[] notFinalButtons;
    public GameObject exitButtonLose;
    //win panel
    [Header("win panel")]
    public GameObject winPanel;
    public Text rewardText;
    public Text recordsText;
    public GameObject shopButton;
    public GameObject continueButton;
    public GameObject exitButtonWin;

    //animals buttons
    [Header("Animals")]
    public GameObject[] selectIcons;
    public GameObject animalsButtons;

    [HideInInspector]
    public AstarPath astar;
    /// <summary>
    /// Seconds Update waits after an enemy is scheduled before calling MoveCurrentBot.
    /// </summary>
    private float botsMoveDelay = 1;
    private int deadsInARow;

    private bool finalLose = false;
    private bool moveBot;
    /// <summary>
    /// Index into enemies of the enemy scheduled to act next; it is reset to 0 when the enemy turn
    /// ends.
    /// </summary>
    private int currentBot;
    private int playerMoved;
    /// <summary>
    /// Counts SelectBotToMove calls in the current enemy turn, including calls that skip dead
    /// enemies; more calls than there are enemies ends the turn.
    /// </summary>
    private int botsMoved;

    /// <summary>
    /// -1 means no end of game is pending; a positive value is the time the last bot on one side
    /// died.
    /// </summary>
    private float endGameTime = -1;
    private float tapStarTime;
    private float botsTurnStartTime;

    private ManualBotControl selectedMBC;
    private Vector2 tapStartPos;

    private static GameplayController instance;
    /// <summary>
    /// Found lazily with FindObjectOfType on first access, because Awake never assigns it.
    /// </summary>
    public static GameplayController Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<GameplayController>();

            return instance;
        }
    }

    void Awake()
    {
        MonoSingleton<Analytics>.Instance.events.StartLevel(-1, PlayerPrefs.GetInt("CurrentLevel"));
        MonoSingleton<Analytics>.Instance.currentMenu = Menu.GameWindow;

        AdsManager.Instance.SetGameSceneFlag(true);
        AdsManager.Instance.StartIntervalAd();
        enemies = new List<Bot>();
        // playerBots must be sized before SpawnPlayerBots fills it by index.
        playerBots = new Bot[playerSpawns.Length];

        enemiesContainer = new GameObject("Enemies");
        playerBotsContainer = new GameObject("PlayerBots");
        astar = FindObjectOfType<AstarPath>();

        SoundManager.PlayMusic(GamePrefabs.Prefabs.gameMusic, 1, true, false);
        SpawnPlayerBots();
        SpawnEnemyBots();
    }

    void Start()
    {
        // Scanning happens in Start, after Awake has placed every bot in the scene.
        astar.Scan();

        // TurnEded flips the side it is given, so setting isPlayerTurn to true here lets the
        // enemies move first and false lets the player move first, each with a 50% chance.
        if(Random.Range(0, 1.0f) < 0.5f)
        {
            isPlayerTurn = true;
            TurnEded();
        }
        else
        {
            isPlayerTurn = false;
            TurnEded();
        }
    }

    void SpawnEnemyBots()
    {
        // One prefab is picked once, so every enemy in the battle is the same kind of bot.
        int botPrefabNumber = Random.Range(0, enemyBotPrefabs.Length);
        int difficulty = PlayerPrefs.GetInt("CurrentLevel");
        Debug.LogWarning("Difficulty " + difficulty);

        for (int i = 0; i < enemySpawns.Length; i++)
        {
            enemies.Add(Instantiate(enemyBotPrefabs[botPrefabNumber], enemySpawns[i].position,
                                     enemySpawns[i].rotation, enemiesContainer.transform));
            enemies[i].name += i;
            enemies[i].OnEnergyEnded += OnActionPointsEnded;

            var abilities = enemies[i].GetAbilities<StatAbility>();
            // Adds CurrentLevel random level-ups spread over the bot's stat abilities. For
            // example, level 3 with two abilities gives three +1 steps, and all three may land on
            // the same ability. UpdateLevel then applies the new levels.
            for (int j = 0; j < difficulty; j++)
            {
                abilities.RandomItem().level += 1;
            }
            foreach (var ability in abilities)
            {
                ability.UpdateLevel();
            }
        }
    }
    void SpawnPlayerBots()
    {
        int currBotNum = 0;
        for (int i = 0; i < playerSpawns.Length; i++)
        {
            // Prefabs are reused in a cycle: with three spawns and two prefabs, the bots use
            // prefabs 0, 1 and 0.
            if (currBotNum >= playerBotPrefabs.Length)
                currBotNum = 0;

            playerBots[i] = Instantiate(playerBotPrefabs[currBotNum], playerSpawns[i].position,
                                        playerSpawns[i].rotation, playerBotsContainer.transform);
            playerBots[i].id = i;
            playerBots[i].OnEnergyEnded += OnActionPointsEnded;

            // When NewGame is 1, the fresh prefab stats are stored as the player's saved stats;
            // otherwise the saved stats are loaded onto the new bot. Setting NewGame to 2
            // afterwards makes later battles load.
            if(PlayerPrefs.GetInt("NewGame") == 1)
            {
                StatsShop.SaveBotStats(playerBots[i], BotSides.PlayerBot.ToString());
            }
            else
            {
                StatsShop.LoadBotStats(playerBots[i], BotSides.PlayerBot.ToString());
            }

            currBotNum++;
        }
        PlayerPrefs.SetInt("NewGame", 2);
    }

    void TurnEded()
    {
        // Does nothing once either side is wiped out, so the end-of-game timer is not followed by
        // another turn.
        if (deadAllies == playerBots.Length || deadEnemies == enemies.Count)
            return;

        if (isPlayerTurn)
        {
            // The player's turn ends: the selection and its waypoint highlight are cleared, the
            // controls are hidden, and the enemies' action points are refilled before the first
            // enemy is scheduled.
            isPlayerTurn = false;
            playerMoved = 0;
            ShowActionPoints(false);

            //Hide player controls
            if (selectedMBC != null)
            {
                selectedMBC.HighlightWaypoints(false);
                selectIcons[selectedMBC.animal.id].SetActive(false);
                selectedMBC = null;
            }
            animalsButtons.SetActive(false);

            foreach (var ei in enemies)
                ei.ActionPoints = ei.maxActionPoints;
            botsMoved = 0;
            Debug.LogWarning("Select bot to move OnTurnEnded");
            SelectBotToMove();
        }
        else
        {
            // The enemy turn ends: the player bots get full action points and the controls and
            // energy bars are shown again.
            foreach (var pb in playerBots)
                pb.ActionPoints = pb.maxActionPoints;

            //Show player controls
            animalsButtons.SetActive(true);

            isPlayerTurn = true;
            ShowActionPoints(true);
        }
    }

    /// <summary>
    /// Called by any bot whose energy runs out. On the player turn, the turn ends once the number
    /// of exhausted bots equals the number of living ones; for example, three bots with one dead
    /// end the turn on the second call. canSelect is turned back on because OnTap turns it off
    /// while a bot is moving. On the enemy turn, the next enemy is scheduled.
    /// </summary>
    void OnActionPointsEnded(Animal currAnimal)
    {
        if (deadAllies == playerBots.Length || deadEnemies == enemies.Count)
            return;

        if (isPlayerTurn)
        {
            playerMoved++;
            if (playerMoved == playerBots.Length - deadAllies)
            {
                playerMoved = 0;
                TurnEded();
            }

            canSelect = true;
        }
        else
        {
            Debug.LogWarning("Select bot to move OnActionPointsEnded");
            SelectBotToMove();
        }
    }

    /// <summary>
    /// Skips dead enemies by calling itself with currentBot advanced, and each such call also
    /// counts in botsMoved. For example, with three enemies and the first one dead, the first call
    /// moves on to index 1 and the second call schedules enemy 1. A living enemy does not act here:
    /// the moveBot flag lets Update act after botsMoveDelay.
    /// </summary>
    void SelectBotToMove()
    {
        botsMoved++;
        if (currentBot == enemies.Count || botsMoved > enemies.Count) //the end of turn
        {
            currentBot = 0;
            TurnEded();
            return;
        }

        if (enemies[currentBot].GetAbility<Health>().Value > 0)
        {
            moveBot = true;
            botsTurnStartTime = Time.time;
        }
        else
        {
            currentBot++;
            Debug.LogWarning("Select bot to move SelectBotToMove");
            SelectBotToMove();
            return;
        }
    }

    void MoveCurrentBot()
    {
        // The following enemy is chosen only when this enemy's OnEnergyEnded reaches
        // OnActionPointsEnded.
        enemies[currentBot].GetAbility<BotControl>().Act();

        currentBot++;
    }

    /// <summary>
    /// Energy bars on the player bots are shown only during the player's turn.
    /// </summary>
    void ShowActionPoints(bool show)
    {
        Canvas energyCanvas;
        foreach (var pb in playerBots)
        {
            energyCanvas = pb.GetAbility<HealthBarAbility>().energyCanvas;
            if (energyCanvas != null)
                energyCanvas.gameObject.SetActive(show);
        }
    }

    void Update()
    {
        // Only single-touch input is read; a quick release on the player's turn is a tap, and a
        // horizontal drag turns the camera in the direction of the drag's sign.
        if (Input.touchCount == 1) //Input
        {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
                tapStarTime = Time.time;

            if (touch.phase == TouchPhase.Ended && tapStarTime + tapTime >= Time.time && isPlayerTurn)
                OnTap();

            if(touch.deltaPosition.x != 0 && tapStarTime + tapTime + 0.1f <= Time.time)
            {
                if (touch.deltaPosition.x > 0)
                    CameraController.RotateCam(CameraController.MoveDirectiion.Right);
                if (touch.deltaPosition.x < 0)
                    CameraController.RotateCam(CameraController.MoveDirectiion.Left);
            }
        }

        // An enemy scheduled at time 5 with the default delay of 1 acts on the first frame after
        // time 6.
        if(moveBot && botsTurnStartTime + botsMoveDelay < Time.time)
        {
            MoveCurrentBot();
            moveBot = false;
        }

        // The end of the game waits three seconds after the last death. A wiped-out player side
        // means Lose, and anything else means Win. Resetting the time to -1 makes this run only
        // once.
        if(endGameTime > 0 && endGameTime + 3 < Time.time)
        {
            if(deadAllies >= playerBots.Length)
            {
                Lose();
            }
            else
            {
                Win();
            }

            endGameTime = -1;
        }
    }
    void OnTap()
    {
        // Taps are ignored while the selected bot is still walking.
        if (selectedMBC != null && selectedMBC.isMoving)
            return;

        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(ray, out hit, 500, tapMask))
        {
            GameObject tappedObj = hit.collider.gameObject;

            // A tap on a living bot is fully handled by SelectBot. Otherwise, a free waypoint
            // tagged WayPoint that lies inside the selected bot's trigger becomes its move target,
            // and an occupied waypoint selects the animal standing on it.
            if(!SelectBot(tappedObj))
            {
                WayPoint waypoint = tappedObj.GetComponent<WayPoint>();
                if(waypoint != null)
                {
                    if (tappedObj.CompareTag("WayPoint") && waypoint.currentAnimal == null &&
                        selectedMBC != null && selectedMBC.trigger.collidedObjects.Contains(tappedObj))
                    {
                            selectedMBC.SearchPath(tappedObj.transform);
                            // Stays off until the moving bot's energy runs out and
                            // OnActionPointsEnded sets it again.
                            canSelect = false;
                    }
                    else if(waypoint.currentAnimal != null)
                    {
                        SelectBot(waypoint.currentAnimal.gameObject);
                    }
                }
            }
        }
    }

    public void OnSelectButton(int animalId)
    {
        if (isPlayerTurn && canSelect)
        {
            // The icons are switched so that only the pressed animal's icon is shown.
            SelectBot(playerBots[animalId].gameObject);
            for (int i = 0; i < selectIcons.Length; i++)
            {
                selectIcons[i].SetActive(i == animalId);
            }
        }
    }

    /// <summary>
    /// Returns true for any living bot, whether or not anything was selected or attacked, so OnTap
    /// does not also treat the tap as a waypoint tap. Returns false for objects that are not bots
    /// and for dead bots. A hero becomes the selection only when canSelect is true. An enemy is
    /// attacked only if it is inside the selected bot's attack trigger, but it becomes the bot's
    /// CurrentEnemy and the waypoints are hidden even when it is out of range.
    /// </summary>
    bool SelectBot(GameObject go)
    {
        Bot bot = go.GetComponent<Bot>();
        if (bot != null)
        {
            Health both = bot.GetAbility<Health>();

            if(both.Value > 0)
            {
                if (bot.side == Animal.Side.Hero)
                {
                    ManualBotControl mbc = bot.GetAbility<ManualBotControl>();
                    if (selectedMBC != null && selectedMBC != mbc)
                        selectedMBC.HighlightWaypoints(false);
                    if (canSelect && mbc != null)
                    {
                        if (selectedMBC != null)
                            selectIcons[selectedMBC.animal.id].SetActive(false);

                        selectIcons[mbc.animal.id].SetActive(true);
                        selectedMBC = mbc;
                        selectedMBC.HighlightWaypoints(true);
                    }
                }
                if (bot.side == Animal.Side.Enemie)
                {
                    if (selectedMBC != null && selectedMBC.animal.ActionPoints > 0)
                    {
                        AttackAbility att = selectedMBC.animal.GetAbility<AttackAbility>();

                        if (att.trigger.collidedObjects.Contains(bot.gameObject))
                        {
                            att.AttackAnimal(bot);
                        }

                        selectedMBC.CurrentEnemy = bot;
                        selectedMBC.HighlightWaypoints(false);
                    }
                }

                return true;
            }
        }

        return false;
    }

    public void OnEndTurnButton()
    {
        if (isPlayerTurn)
            TurnEded();
    }

    public void OnPauseButton()
    {
        // Toggles between paused and running by switching the time scale between 0 and 1. The ad
        // is shown only when pausing.
        if(Time.timeScale == 1)
        {
            MonoSingleton<Analytics>.Instance.events.TapPause(MonoSingleton<Analytics>.Instance.currentMenu);
            MonoSingleton<Analytics>.Instance.currentMenu = Menu.PauseWindow;
            AdsManager.Instance.Show("pause");
        }
        else
        {
            MonoSingleton<Analytics>.Instance.events.TapResume(MonoSingleton<Analytics>.Instance.currentMenu);
            MonoSingleton<Analytics>.Instance.currentMenu = Menu.GameWindow;
        }

        Time.timeScale = Time.timeScale == 0 ? 1 : 0;
    }

    public void Win()
    {
        int levelNum = PlayerPrefs.GetInt("CurrentLevel");
        int NextLevelNum = PlayerPrefs.GetInt("NextLevel", 1);

        MonoSingleton<Analytics>.Instance.currentMenu = Menu.WinWindow;
        MonoSingleton<Analytics>.Instance.events.WinLevel(levelNum);
        AdsManager.Instance.Show("endLevel");


        Time.timeScale = 0;

        // NextLevel rises only when the furthest unlocked level is beaten. For example, winning
        // level 4 with NextLevel at 4 sets it to 5, while replaying level 2 leaves it unchanged.
        if (levelNum >= NextLevelNum)
        {
            PlayerPrefs.SetInt("NextLevel", levelNum + 1);
        }
        // The first win of a level pays 250 and marks it as captured; later wins pay 125.
        if (PlayerPrefs.GetInt(levelNum + "_LevelCaptured") == 1)
        {
            int money = PlayerPrefs.GetInt("Money");
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + 125);
            rewardText.text = "125";
        }
        else
        {
            int money = PlayerPrefs.GetInt("Money");
            PlayerPrefs.SetInt(levelNum + "_LevelCaptured", 1);
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + 250);
            rewardText.text = "250";
        }
        PlayerPrefs.SetInt("BattlesCount", PlayerPrefs.GetInt("BattlesCount") + 1);

        // Level 10 is the final level: the record text has # replaced by the battle count before
        // DeleteAll wipes all saved progress, and Reset is then set to 1.
        bool finalWin = levelNum == 10;
        recordsText.gameObject.SetActive(finalWin);
        exitButtonWin.SetActive(finalWin);

        if (finalWin)
        {
            int recordsFormat = recordsText.text.IndexOf("#");
            if (recordsFormat != -1)
            {
                recordsText.text = recordsText.text.Replace("#", PlayerPrefs.GetInt("BattlesCount").ToString());
            }
            shopButton.SetActive(false);
            continueButton.SetActive(false);
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("Reset", 1);
        }
        winPanel.SetActive(true);

        if (GamePrefabs.Prefabs.winSound != null)
        {
            SoundManager.PlaySound(GamePrefabs.Prefabs.winSound);
        }

        //Tutorial trigger
        if (PlayerPrefs.GetInt("Tutorial_2") == 1)
        {
            PlayerPrefs.SetInt("Tutorial_2", 0);
        }
    }
    public void Lose()
    {
        int levelNum = PlayerPrefs.GetInt("CurrentLevel");

        MonoSingleton<Analytics>.Instance.currentMenu = Menu.LoseWindow;
        MonoSingleton<Analytics>.Instance.events.Loselevel(levelNum);
        AdsManager.Instance.Show("endLevel");

        Time.timeScale = 0;

        bool isFinalLose = levelNum == 10;
        // As in the DeadAllies setter, only a loss on level 10 makes ToMainMenu wipe progress.
        finalLose = isFinalLose;

        rewardButtonContainer.SetActive(isFinalLose);
        exitButtonLose.SetActive(isFinalLose);
        if (isFinalLose)
        {
            foreach (var notFinalButton in notFinalButtons)
            {
                notFinalButton.SetActive(false);
            }
        }

        // A loss marks the level as not captured and sets CurrentLevel to 0.
        PlayerPrefs.SetInt(levelNum + "_LevelCaptured", 0);

        PlayerPrefs.SetInt("CurrentLevel", 0);
        PlayerPrefs.SetInt("BattlesCount", PlayerPrefs.GetInt("BattlesCount") + 1);

        losePanel.SetActive(true);

        if (GamePrefabs.Prefabs.loseSound != null)
        {
            SoundManager.PlaySound(GamePrefabs.Prefabs.loseSound);
        }

        //Tutorial trigger
        if (PlayerPrefs.GetInt("Tutorial_2") == 0 && PlayerPrefs.GetInt("BattlesCount") != 1)
        {
            PlayerPrefs.SetInt("Tutorial_2", 1);
        }
    }

    public void OnReplayButton()
    {
        MonoSingleton<Analytics>.Instance.events.TapRestart(MonoSingleton<Analytics>.Instance.currentMenu);
        // Win, Lose and pause stop time, so the scale is restored before a scene is loaded.
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void OnContinueButton()
    {
        MonoSingleton<Analytics>.Instance.events.TapLevels(MonoSingleton<Analytics>.Instance.currentMenu);
        Time.timeScale = 1;
        // TargetMenuState 2 is stored before scene 1 is loaded; the shop and main-menu buttons
        // store 1 and 0.
        PlayerPrefs.SetInt("TargetMenuState", 2);
        SceneManager.LoadScene(1);
    }
    public void OnShopButton()
    {
        MonoSingleton<Analytics>.Instance.events.TapShop(MonoSingleton<Analytics>.Instance.currentMenu);
        Time.timeScale = 1;
        PlayerPrefs.SetInt("TargetMenuState", 1);
        SceneManager.LoadScene(1);
    }
    public void ToMainMenu()
    {
        MonoSingleton<Analytics>.Instance.events.TapMainMenu(MonoSingleton<Analytics>.Instance.currentMenu);
        Time.timeScale = 1;
        PlayerPrefs.SetInt("TargetMenuState", 0);
        // Progress is wiped here only after a loss on the final level, as recorded by Lose.
        if (finalLose)
        {
            AdsManager.Instance.Show("endLevel");
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("Reset", 1);
        }
        SceneManager.LoadScene(1);
    }
}
