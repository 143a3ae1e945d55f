/*
 * Drives a player-directed bot across waypoints. A trigger around the bot, scaled by its remaining
 * action points, collects reachable waypoints, and these are highlighted for selection. SearchPath
 * sends the bot off through PathFindAbility. On arrival the bot faces the spawn direction, the A*
 * graph is rescanned, the bot aims at an enemy, and waypoints are highlighted again if points
 * remain. A second trigger claims the waypoint the bot stands on and, when the bot leaves it,
 * releases it and spends one action point.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManualBotControl : Ability, IItemChecker
{
	public PlayerTriggerCollider trigger;
	public PlayerTriggerCollider wayPointsTriggerCollider;
	public Material highlitedMaterial;
	private Material defMaterial;
	private PathFindAbility findAbility;

	[ReadOnly]
	[SerializeField]
	private Animal currentEnemy;
	public Animal CurrentEnemy
	{
		get
		{
			return currentEnemy;
		}
		set
		{
			// Retargets only on an actual change; setting null falls back to the nearest living
			// enemy.
			if (value != currentEnemy)
			{
				currentEnemy = value;
				LookOnClothestEnemy();
			}
		}
	}

	BoxCollider triggerCollider;
	Vector3 defSize;

	public override void AbilityAwake()
	{
		findAbility = GetAbility<PathFindAbility>();
		findAbility.targetReached = true;
		findAbility.onTargetReached += OnTargetReached;

		var health = GetAbility<Health>();
		health.Death += OnDie;
		health.Damaged += OnDamaged;

		triggerCollider = trigger.GetComponent<BoxCollider>();
		defSize = triggerCollider.size;

		wayPointsTriggerCollider.AddItemChecker(this);

		animal.OnEnergyEnded += OnEnergyEnded;
		animal.OnEnergyChanged += OnEnergyChanged;

		highlightedObjs = new List<GameObject>();
	}

	private void OnEnergyChanged(Animal animal)
	{
		// The float casts avoid integer division; 3 of 6 points halves the box's width and depth
		// and keeps its height.
		var x = ((float)animal.ActionPoints / (float)animal.maxActionPoints);
		triggerCollider.size = new Vector3(defSize.x * x, defSize.y, defSize.z * x);
	}

	List<GameObject> highlightedObjs;

	public void HighlightWaypoints(bool highlight)
	{
		if (isMoving)
		{
			return;
		}

		// Highlighting starts only from a cleared state; any other call, including true while some
		// waypoints are lit, restores the saved material and empties the list.
		if (highlightedObjs.Count == 0 && highlight)
		{

			foreach (GameObject g in trigger.collidedObjects)
			{
				if (g.CompareTag("WayPoint"))
				{
					// The first waypoint's material is kept as the one default used to restore all
					// of them.
					if (defMaterial == null)
					{
						defMaterial = g.GetComponent<Renderer>().material;
					}

					g.GetComponent<Renderer>().material = highlitedMaterial;

					highlightedObjs.Add(g);
				}
			}
		}
		else
		{
			foreach (GameObject g in highlightedObjs)
			{
				g.GetComponent<Renderer>().material = defMaterial;
			}

			highlightedObjs.Clear();
		}
	}

	Transform currWayPoint;

	public bool isMoving = false;

	/// <summary>
	/// Найти путь для этого приматика
	/// </summary>
	public void SearchPath(Transform target)
	{
		if (isMoving)
		{
			return;
		}

		(animal as Bot).mustLookOnTarget = false;

		// The claimed waypoint is tagged WayPoint only during the rescan, then untagged again
		// because it is still occupied.
		if (currWayPoint != null)
		{
			currWayPoint.tag = "WayPoint";
			GameplayController.Instance.astar.Scan();
			currWayPoint.tag = "Untagged";
		}

		findAbility.SetTarget(this, target);
		// Searches toward a point at most 2 units from the bot along the line to the target.
		findAbility.SearchPath(Vector3.MoveTowards(animal.transform.position, findAbility.target.position, 2));
		findAbility.targetReached = false;
		HighlightWaypoints(false);

		isMoving = true;
	}

	private void LookOnClothestEnemy()
	{
		Transform finalEnemy = null;

		if (currentEnemy != null)
		{
			finalEnemy = currentEnemy.animalTransform;
		}
		else
		{
			float distance = -1;
			float temp;

			// A distance of -1 marks that no living enemy has been seen yet; if none is alive, the
			// target becomes null.
			foreach (Bot item in GameplayController.Instance.enemies)
			{
				if (item.GetAbility<Health>().Value > 0)
				{
					temp = (animal.transform.position - item.transform.position).magnitude;

					if (distance == -1)
					{
						distance = temp;
						finalEnemy = item.transform;
						continue;
					}

					if (distance > temp)
					{
						distance = temp;
						finalEnemy = item.transform;
					}
				}
			}
		}

		findAbility.SetTarget(this, finalEnemy);
		findAbility.targetReached = true;
		(animal as Bot).mustLookOnTarget = true;
	}

	//Когда энергия уходит
	private void OnEnergyEnded(Animal animal)
	{
		findAbility.targetReached = true;

		isMoving = false;

		LookOnClothestEnemy();
	}

	public void CheckItem(GameObject item, PlayerTriggerCollider _trigger)
	{
		// A free waypoint on the Map layer that the bot enters is claimed by this animal and
		// untagged.
		if (item.layer == LayerMask.NameToLayer("Map"))
		{
			WayPoint wayPoint = item.GetComponent<WayPoint>();

			if (wayPoint.currentAnimal == null)
			{
				item.tag = "Untagged";
				currWayPoint = item.transform;
				wayPoint.currentAnimal = animal;
			}
		}
	}

	public void UncheckItem(GameObject item, PlayerTriggerCollider _trigger)
	{
		if (item.layer == LayerMask.NameToLayer("Map"))
		{
			var wayPoint = item.GetComponent<WayPoint>();

			// Leaving a waypoint this animal holds costs one action point and frees it for others.
			if (wayPoint.currentAnimal == animal)
			{
				animal.ActionPoints--;
				item.tag = "WayPoint";
				item.GetComponent<WayPoint>().currentAnimal = null;
			}
		}

		Animal obj = item.GetComponent<Animal>();

		if (obj != null)
		{
			if (obj == currentEnemy)
			{
				currentEnemy = null;
				LookOnClothestEnemy();
			}
		}
	}

	public void OnTargetReached()
	{
		// On arrival the bot faces the same way as the first player spawn.
		transform.rotation = GameplayController.Instance.playerSpawns[0].transform.rotation;
		isMoving = false;

		GameplayController.Instance.astar.Scan();
		LookOnClothestEnemy();

		if (animal.ActionPoints > 0)
		{
			HighlightWaypoints(true);
		}

		GameplayController.Instance.canSelect = true;
	}

	void Update()
	{
		if (!isMoving)
		{
			// While idle, the bot glides onto its claimed waypoint at 10 units per second.
			if (currWayPoint != null && animal.transform.position != currWayPoint.position)
			{
				animal.transform.position = Vector3.MoveTowards(animal.transform.position, currWayPoint.position, 10f * Time.deltaTime);
			}
		}
	}

	private void OnDie(Health health, string message)
	{
		if (currWayPoint == null)
		{
			return;
		}

		// On death the claimed waypoint is retagged and freed.
		currWayPoint.tag = "WayPoint";
		currWayPoint.GetComponent<WayPoint>().currentAnimal = null;
	}

	private void OnDamaged(UnityEngine.Object source, Health health, string message)
	{
		findAbility.SetTarget(this, (source as Animal).animalTransform);
		findAbility.targetReached = true;
	}
}
