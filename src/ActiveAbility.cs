/*
 * Extends the base ability so that it is active only while at least one activator is registered
 * and no deactivator is, and adds action sounds and a cooldown overlay on the ability button.
 * Other objects add and remove activators, and every change goes through UpdateState, which calls
 * CheckState and, if the result changed, ChangeState. Update drops destroyed activators each
 * frame. Once looping is switched on, Update also replays the action sounds after the previous
 * ones finish. AbilityAwake must run before any activator is added, because it creates the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class ActiveAbility : Ability
{
	/// <summary>
	/// Awake function that renamed to AbilityAwake
	/// </summary>
	public override void AbilityAwake()
	{
		// Base setup creates the deactivator list; the activator list is created here, so any
		// activators serialized in the inspector are replaced by an empty list.
		base.AbilityAwake();

		activators = new List<UnityEngine.Object>();
	}

	/// <summary>
	/// Start function that renamed to AbilityStart
	/// </summary>
	public override void AbilityStart()
	{
		base.AbilityStart();

		if (playerAbility && button != null)
		{
			// The cooldown overlay is looked up only for player abilities that have a button; the
			// true flag lets an inactive overlay be found.
			buttonCoolDown = button.GetComponentInChildren<btnCd>(true);
		}
	}

	protected virtual void Update()
	{
		for (int i = 0; i < activators.Count; i++)
		{
			// A destroyed UnityEngine.Object compares equal to null, so destroyed activators are
			// dropped and the state re-evaluated; i-- keeps the index on the element that shifted
			// into the freed slot.
			if (activators[i] == null)
			{
				activators.RemoveAt(i);
				UpdateState();
				i--;
			}
		}

		if (playLoopedSounds)
		{
			// clipLenth starts at -1, so with overallDelay 0.1 the first loop plays at once;
			// afterwards, clips of 1.5 s and 0.5 s return 2.0, so the next loop waits 2.1 s after
			// the last play.
			if (Time.time > lastSoundsTime + clipLenth + overallDelay)
			{
				clipLenth = PlaySounds();
			}
		}
	}

	public void AddActivator(UnityEngine.Object activator)
	{
		if (!activators.Contains(activator))
		{
			activators.Add(activator);
			UpdateState();
		}
	}

	[Header("Sounds")]
	public float volume = 1f;

	public float soundsDelay = 0.2f;
	public float overallDelay = 0.1f;

	/// <summary>
	/// Make some actions according to current ability type
	/// </summary>
	public override void Act()
	{
		base.Act();

		PlaySounds();
	}

	private float clipLenth = -1f;

	protected float PlaySounds(float _volume = 1f)
	{
		float res = 0f;

		// Calls that come sooner than overallDelay after the previous play do nothing and return
		// 0.
		if (Time.time > lastSoundsTime + overallDelay)
		{
			if (actionSounds != null && actionSounds.Length > 0)
			{
				int id = SoundManager.PlaySound(actionSounds.RandomItem(), SoundManager.globalSoundsVolume * volume * _volume);
				actionSoundAudio = SoundManager.GetSoundAudio(id);

				// The result sums the lengths of both clips, which Update uses to schedule the
				// next loop.
				res += actionSoundAudio.audioSource.clip.length;
			}

			if (actionDelayedSounds != null && actionDelayedSounds.Length > 0)
			{
				int id = SoundManager.PlaySound(actionDelayedSounds.RandomItem(), SoundManager.globalSoundsVolume * volume * _volume);
				actionSoundAudioDelayed = SoundManager.GetSoundAudio(id);
				// PlayDelayed starts this source's clip soundsDelay seconds from now.
				actionSoundAudioDelayed.audioSource.PlayDelayed(soundsDelay);

				res += actionSoundAudioDelayed.audioSource.clip.length;
			}

			lastSoundsTime = Time.time;
		}

		return res;
	}

	private Audio actionSoundAudio;
	private Audio actionSoundAudioDelayed;

	private bool playLoopedSounds = false;
	private float lastSoundsTime = 0;

	protected void PlayLoopedSounds()
	{
		playLoopedSounds = true;
	}

	protected void StopSounds()
	{
		playLoopedSounds = false;

		if (actionSoundAudio != null)
		{
			actionSoundAudio.Stop();
		}

		if (actionSoundAudioDelayed != null)
		{
			actionSoundAudioDelayed.Stop();
		}
	}

	protected override void OnActivate()
	{
		base.OnActivate();
	}

	protected override void OnDeactivate()
	{
		base.OnDeactivate();
	}

	protected override void CheckState()
	{
		// With no activators an ActiveAbility stays inactive even when it has no deactivators.
		active = deactivators.Count == 0 && activators.Count > 0;
	}

	protected override void ChangeState()
	{
		if (disableAbilityItself)
		{
			gameObject.SetActive(active);
		}

		base.ChangeState();

		// The cooldown overlay is shown only while the ability is active, and only when
		// changeInteractableValue is set.
		if (buttonCoolDown != null && changeInteractableValue)
		{
			buttonCoolDown.gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// Убрать активатор, если значения в списке больше нет, ИЛИ если этот объект уничтожается (то есть он равен null)
	/// </summary>
	public bool RemoveActivator(UnityEngine.Object activator)
	{
		bool removed = false;

		// Loops so that every copy of the activator is removed, not only the first.
		while (activators.Remove(activator))
		{
			removed = true;
		}

		UpdateState();

		return removed;
	}

	public virtual void ClearActivators()
	{
		activators.Clear();
		UpdateState();
	}

	/// <summary> Activators that enabled it </summary>
	[Header("Active")]
	[SerializeField]
	[ColorBackground(ColorBackground.ColorType.DebugOnly)]
	protected List<UnityEngine.Object> activators;

	/// <summary> Disable button when ability is active or not </summary>
	[ColorBackground(ColorBackground.ColorType.GUI)]
	public bool disableButtonOnDeactivate = true;

	/// <summary> Change interactable value when state changed </summary>
	[ColorBackground(ColorBackground.ColorType.GUI)]
	public bool changeInteractableValue = true;

	/// <summary> Ability button on canvas </summary>
	[Tooltip("Кнопка на канвасе. Только для игрока.")]
	[ColorBackground(ColorBackground.ColorType.GUI)]
	public Button button;
	[ColorBackground(ColorBackground.ColorType.GUI)]
	/// <summary> Button icon </summary>
	public Sprite buttonSprite;


	[ColorBackground(ColorBackground.ColorType.GUI)]
	protected btnCd buttonCoolDown;


	/// <summary> Sounds </summary>
	public AudioClip[] actionSounds;
	public AudioClip[] actionDelayedSounds;
}
