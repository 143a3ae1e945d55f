using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The unit that owns abilities. Abilities sit on child objects; the animal gives them their
/// Awake and Start (AbilityAwake, AbilityStart), calls Act on its active passive abilities each
/// frame, and forwards its collision and trigger messages to collisionCheckers.
/// </summary>
public class Animal : MonoBehaviour
{
	[Serializable]
	public class CloudAbilitiesData
	{
		public float baseLevel;
	}

	public enum Side
	{
		Hero,
		Allice,
		Enemie
	}

	public Side side;

	/// <summary> Index of the bot in its squad (playerBots and selectIcons) </summary>
	public int id;

	public int maxActionPoints;

	public List<Animator> animators;

	/// <summary> Every ability in the children, inactive ones included </summary>
	[HideInInspector]
	public List<Ability> abilities;

	/// <summary> Abilities that get the Animal...Collision and Animal...Trigger hooks </summary>
	[HideInInspector]
	public List<Ability> collisionCheckers;

	public event Action<Animal> OnEnergyChanged;
	public event Action<Animal> OnEnergyEnded;

	private int actionPoints;

	/// <summary>
	/// Raises OnEnergyChanged on each set. Points never fall below 0, and OnEnergyEnded is raised
	/// once, when they reach 0.
	/// </summary>
	public int ActionPoints
	{
		get
		{
			return actionPoints;
		}
		set
		{
			int oldPoints = actionPoints;
			actionPoints = Mathf.Max(0, value);

			if (OnEnergyChanged != null)
			{
				OnEnergyChanged(this);
			}

			if (actionPoints == 0 && oldPoints > 0 && OnEnergyEnded != null)
			{
				OnEnergyEnded(this);
			}
		}
	}

	public Transform animalTransform
	{
		get;
		private set;
	}

	public CharacterController cc
	{
		get;
		private set;
	}

	public Rigidbody rb
	{
		get;
		private set;
	}

	public bool useGravity
	{
		set
		{
			if (rb != null)
			{
				rb.useGravity = value;
			}
		}
	}

	protected virtual void Awake()
	{
		animalTransform = transform;
		cc = GetComponent<CharacterController>();
		rb = GetComponent<Rigidbody>();
		collisionCheckers = new List<Ability>();

		// Every ability knows its animal before any AbilityAwake runs, because AbilityAwake looks
		// up the other abilities.
		abilities = new List<Ability>(GetComponentsInChildren<Ability>(true));

		foreach (Ability ability in abilities)
		{
			ability.animal = this;
		}

		foreach (Ability ability in abilities)
		{
			ability.AbilityAwake();
		}
	}

	protected virtual void Start()
	{
		foreach (Ability ability in abilities)
		{
			ability.AbilityStart();
		}
	}

	protected virtual void Update()
	{
		ActPassive(PassiveAbility.RefreshType.Update);
	}

	protected virtual void FixedUpdate()
	{
		ActPassive(PassiveAbility.RefreshType.FixedUpdate);
	}

	private void ActPassive(PassiveAbility.RefreshType refreshType)
	{
		for (int i = 0; i < abilities.Count; i++)
		{
			PassiveAbility passive = abilities[i] as PassiveAbility;

			if (passive != null && passive.active && passive.type == refreshType)
			{
				passive.Act();
			}
		}
	}

	public T GetAbility<T>() where T : Ability
	{
		foreach (Ability ability in abilities)
		{
			T res = ability as T;

			if (res != null)
			{
				return res;
			}
		}

		return null;
	}

	public List<T> GetAbilities<T>() where T : Ability
	{
		List<T> res = new List<T>();

		foreach (Ability ability in abilities)
		{
			T item = ability as T;

			if (item != null)
			{
				res.Add(item);
			}
		}

		return res;
	}

	#region Collision Events
	// Checkers may add or remove themselves while the message is passed on, so each loop runs
	// over a copy of the list.
	protected virtual void OnControllerColliderHit(ControllerColliderHit hit)
	{
		foreach (Ability checker in collisionCheckers.ToArray())
		{
			checker.AnimalOnControllerColliderHit(hit);
		}
	}

	protected virtual void OnCollisionEnter(Collision col)
	{
		foreach (Ability checker in collisionCheckers.ToArray())
		{
			checker.AnimalOnCollisionEnter(col);
		}
	}

	protected virtual void OnCollisionStay(Collision col)
	{
		foreach (Ability checker in collisionCheckers.ToArray())
		{
			checker.AnimalOnCollisionStay(col);
		}
	}

	protected virtual void OnCollisionExit(Collision col)
	{
		foreach (Ability checker in collisionCheckers.ToArray())
		{
			checker.AnimalOnCollisionExit(col);
		}
	}

	protected virtual void OnTriggerEnter(Collider col)
	{
		foreach (Ability checker in collisionCheckers.ToArray())
		{
			checker.AnimalOnTriggerEnter(col);
		}
	}

	protected virtual void OnTriggerStay(Collider col)
	{
		foreach (Ability checker in collisionCheckers.ToArray())
		{
			checker.AnimalOnTriggerStay(col);
		}
	}

	protected virtual void OnTriggerExit(Collider col)
	{
		foreach (Ability checker in collisionCheckers.ToArray())
		{
			checker.AnimalOnTriggerExit(col);
		}
	}
	#endregion
}
