using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class for animal components. An ability is active only while its deactivators list is
/// empty, and AbilityAwake and AbilityStart stand in for Awake and Start.
/// </summary>
public abstract partial class Ability : MonoBehaviour
{
	/// <summary> The animal that owns this ability </summary>
	internal Animal animal;

	/// <summary> Is the ability active or not </summary>
	public bool active
	{
		get;
		protected set;
	}

	/// <summary> Is this ability only for player? </summary>
	internal bool playerAbility = false;

	public bool initialized
	{
		get;
		protected set;
	}

	#region Virtual methods

	/// <summary>
	/// Awake function that renamed to AbilityAwake
	/// </summary>
	public virtual void AbilityAwake()
	{
		playerAbility = false;
		deactivators = new List<UnityEngine.Object>();
	}

	/// <summary>
	/// Start function that renamed to AbilityStart
	/// </summary>
	public virtual void AbilityStart()
	{
		// State is applied once on start, so OnActivate or OnDeactivate runs here even though no
		// transition happened.
		CheckState();
		ChangeState();

		initialized = true;
	}

	/// <summary>
	/// OnActivate function, that must be overrided for new functional for ability activation
	/// </summary>
	protected virtual void OnActivate()
	{

	}

	/// <summary>
	/// OnDeactivate function, that must be overrided for new functional for ability deactivation
	/// </summary>
	protected virtual void OnDeactivate()
	{

	}

	protected virtual void CheckState()
	{
		active = deactivators.Count == 0;
	}

	protected virtual void OnEnable()
	{
		// Enable and disable before AbilityStart are ignored, so the hooks never run before the
		// deactivators list exists and the state is set.
		if (initialized)
		{
			CheckState();
			ChangeState();
		}
	}

	protected virtual void OnDisable()
	{
		if (initialized)
		{
			// Disabling forces the ability inactive without touching deactivators; re-enabling
			// recomputes the state from them.
			active = false;
			OnDeactivate();
		}
	}
	#endregion

	/// <summary>
	/// Update the current state if ability according to deactivators
	/// </summary>
	protected virtual void UpdateState()
	{
		bool wasActive = active;
		CheckState();

		// Hooks fire only on a real transition. Adding a second deactivator to an already inactive
		// ability does not call OnDeactivate again.
		if (active != wasActive)
		{
			ChangeState();
		}
	}

	/// <summary>
	/// Change the activity state of the ability to Active or Disabled
	/// </summary>
	protected virtual void ChangeState()
	{
		if (disableAbilityItself)
		{
			gameObject.SetActive(active);
		}

		if (active)
		{
			OnActivate();
		}
		else
		{
			OnDeactivate();
		}
	}

	/// <summary> Add disable tag to the ability </summary>
	public void AddDeactivator(UnityEngine.Object deactivator)
	{
		// A source counts once however many times it adds itself, so one RemoveDeactivator call
		// always releases it.
		if (!deactivators.Contains(deactivator))
		{
			deactivators.Add(deactivator);

			UpdateState();
		}
	}

	/// <summary> Remove disable tag to the ability</summary>
	public bool RemoveDeactivator(UnityEngine.Object deactivator)
	{
		// State is re-evaluated even when the source was not in the list, in which case this
		// returns false.
		bool res = deactivators.Remove(deactivator);

		UpdateState();

		return res;
	}

	/// <summary>
	/// Make some actions according to current ability type
	/// </summary>
	public virtual void Act()
	{

	}

	/// <summary> Use it every time when it need to check for another ability </summary>
	public T GetAbility<T>() where T : Ability
	{
		return animal.GetAbility<T>();
	}

	/// <summary> Use it every time when it need to check for another ability </summary>
	public List<T> GetAbilities<T>() where T : Ability
	{
		return animal.GetAbilities<T>();
	}

	#region LevelUpdateEvent
	delegate void AbilityEvent();
	event AbilityEvent OnUpdateLevel;

	public virtual void UpdateLevel()
	{
		if (OnUpdateLevel != null)
		{
			OnUpdateLevel();
		}
	}

	/// <summary>
	/// After this, each call to source.UpdateLevel also runs this ability's UpdateLevel, which in
	/// turn raises its own subscribers.
	/// </summary>
	public void SubscribeForLevelUpdate(Ability source)
	{
		source.OnUpdateLevel += UpdateLevel;
	}
	#endregion

	#region Loading Data
	/// <summary>
	/// The default only logs an error; each ability that loads saved data has to override this.
	/// </summary>
	public virtual void ApplyCloudData(Animal.CloudAbilitiesData data)
	{
		Debug.LogError("Подгрузка данных для абилки " + GetType() + " еще не готова! Может напишешь? ;)", this);
	}
	#endregion

	#region Collision Events
	public virtual void AnimalOnControllerColliderHit(ControllerColliderHit hit)
	{

	}

	public virtual void AnimalOnCollisionEnter(Collision col)
	{

	}

	public virtual void AnimalOnCollisionStay(Collision col)
	{

	}

	public virtual void AnimalOnCollisionExit(Collision col)
	{

	}

	public virtual void AnimalOnTriggerEnter(Collider col)
	{

	}

	public virtual void AnimalOnTriggerStay(Collider col)
	{

	}

	public virtual void AnimalOnTriggerExit(Collider col)
	{

	}
	#endregion

	#region Fields and Props
	/// <summary> Level of the ability </summary>
	[ColorBackground(ColorBackground.ColorType.DebugOnly)]
	public int level;

	/// <summary> Is the ability can be deactivated by player or not </summary>
	[Header("Ability")]
	public bool disableAbilityItself = true;

	/// <summary> Gameobjects disabled it </summary>
	[ColorBackground(ColorBackground.ColorType.DebugOnly)]
	public List<UnityEngine.Object> deactivators;
	#endregion
}
