/*
 * Serves as the base for movement abilities. Each Act asks the subclass for bot input and
 * movement, then drives the animators from moveDirection. Speed modifiers from several sources
 * combine as a product in speedMultiplier. Footstep sounds use one 3D AudioSource per clip on the
 * animal; the clips are cycled in order while the animal's measured speed stays high and paused
 * when it drops. AbilityAwake needs animal to be set already, because it reads the animal
 * transform and looks up PathFindAbility through it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[TargetRefresh(refreshType = RefreshMask.FixedUpdate)]
public abstract class BaseMoveAbility : PassiveAbility
{
	public override void AbilityAwake()
	{
		myTransform = transform;
		base.AbilityAwake();

		multipliersDictionary = new Dictionary<UnityEngine.Object, float>();
		speedMultiplier = 1;

		pathFindAbility = GetAbility<PathFindAbility>();
		// Seeds the speed sample, so the first velocity measurement starts from the current
		// position.
		lastPosition = animal.animalTransform.position;

		moveSoundAudios = null;

		// Each clip gets its own paused source with spatial blend 1 for full 3D sound, fading
		// linearly to silence at 1000 units.
		if (moveSounds != null && moveSounds.Length > 0)
		{
			moveSoundAudios = new AudioSource[moveSounds.Length];

			for (int i = 0; i < moveSounds.Length; i++)
			{
				moveSoundAudios[i] = animal.gameObject.AddComponent<AudioSource>();
				moveSoundAudios[i].clip = moveSounds[i];
				moveSoundAudios[i].playOnAwake = false;
				moveSoundAudios[i].maxDistance = 1000f;
				moveSoundAudios[i].rolloffMode = AudioRolloffMode.Linear;
				moveSoundAudios[i].spatialBlend = 1f;
				moveSoundAudios[i].Pause();
			}
		}

		UpdateState();
	}

	public float speedMultiplier
	{
		get;
		private set;
	}

	/// <summary>
	/// Each source keeps one factor, which a repeat call replaces, and speedMultiplier is rebuilt
	/// as the product of all factors; factors 0.5 and 1.2 give 0.6, and resetting the first to 1
	/// then gives 1.2.
	/// </summary>
	public void AddMultiplier(UnityEngine.Object source, float multiplier)
	{
		if (multipliersDictionary.ContainsKey(source))
		{
			multipliersDictionary[source] = multiplier;
		}
		else
		{
			multipliersDictionary.Add(source, multiplier);
		}

		speedMultiplier = 1;

		foreach (KeyValuePair<UnityEngine.Object, float> kvp in multipliersDictionary)
		{
			speedMultiplier *= kvp.Value;
		}
	}

	/// <summary>
	/// Make some actions according to moving direction
	/// </summary>
	public override void Act()
	{
		base.Act();

		// Subclass input runs first, then movement, and only then does the animator read
		// moveDirection as both left it.
		CastBotMovement();
		Move();
		UpdateAnimator();
	}

	protected abstract void CastBotMovement();

	protected abstract void Move();

	protected virtual void UpdateAnimator()
	{
		foreach (Animator animator in animal.animators)
		{
			// When turning hard (|x| over 0.3), the stored forward value carries a 0.3 boost,
			// removed before lerping toward moveDirection.z at a rate of 12 per second and added
			// back after; with z 0 and x 1, a stored 0.3 stays 0.3.
			float newForward = Mathf.Lerp(animator.GetFloat("moveForward") - (Mathf.Abs(moveDirection.x) > 0.3f ? 0.3f : 0), moveDirection.z, Time.deltaTime * 12f);
			float currForward = newForward + (Mathf.Abs(moveDirection.x) > 0.3f ? 0.3f : 0);

			// Values within ±0.05 snap to 0, so the animator reaches a true idle.
			if (currForward > -0.05 && currForward < 0.05)
			{
				currForward = 0;
			}

			animator.SetFloat("moveForward", currForward);
			animator.SetFloat("rotate", moveDirection.x);

			// Any forward motion cancels the eating animation.
			if (currForward != 0)
			{
				animator.SetBool("eating", false);
			}
		}
	}

	protected virtual void Update()
	{
		// Sampled at most every 0.15 s; velocity is the distance moved since the previous sample
		// divided by refreshTime.
		if (moveSounds.Length > 0 && moveSoundAudios != null && lastSoundsUpdate + 0.15f <= Time.time)
		{
			velocity = Vector3.Distance(lastPosition, animal.animalTransform.position) / refreshTime;

			// Sound plays above 0.8 and pauses below 0.3; between the two thresholds the current
			// state is kept.
			if (velocity > 0.8f)
			{
				if (!moveSoundAudios[currSound].isPlaying)
				{
					moveSoundAudios[currSound].UnPause();
					moveSoundAudios[currSound].volume = SoundManager.globalSoundsVolume * volume;
				}

				// soundsDelay may be negative to overlap clips but is clamped to no less than -0.9
				// of the clip length; a 1 s clip with soundsDelay -2 becomes -0.9, so the next
				// clip starts 0.1 s after this one starts.
				soundsDelay = soundsDelay <= -moveSounds[currSound].length ? -moveSounds[currSound].length * 0.9f : soundsDelay;

				if (Time.time >= soundStartTime + moveSounds[currSound].length + soundsDelay)
				{
					// Clips rotate in order and wrap back to the first.
					currSound++;
					if (currSound >= moveSounds.Length)
					{
						currSound = 0;
					}

					moveSoundAudios[currSound].Play();
					moveSoundAudios[currSound].volume = SoundManager.globalSoundsVolume * volume;
					soundStartTime = Time.time;
				}
			}
			else if (velocity < 0.3f && moveSoundAudios != null && moveSoundAudios[currSound] != null)
			{
				moveSoundAudios[currSound].Pause();
			}

			lastPosition = animal.animalTransform.position;
			lastSoundsUpdate = Time.time;
		}
	}

	private IEnumerator PlaySounds()
	{
		soundStartTime = 0;

		while (true)
		{
			velocity = Vector3.Distance(lastPosition, animal.animalTransform.position) / refreshTime;

			if (velocity > 0.8f)
			{
				if (!moveSoundAudios[currSound].isPlaying)
				{
					moveSoundAudios[currSound].UnPause();
					moveSoundAudios[currSound].volume = SoundManager.globalSoundsVolume * volume;
				}

				soundsDelay = soundsDelay <= -moveSounds[currSound].length ? -moveSounds[currSound].length * 0.9f : soundsDelay;

				if (Time.time >= soundStartTime + moveSounds[currSound].length + soundsDelay)
				{
					currSound++;
					if (currSound >= moveSounds.Length)
					{
						currSound = 0;
					}

					moveSoundAudios[currSound].Play();
					moveSoundAudios[currSound].volume = SoundManager.globalSoundsVolume * volume;
					soundStartTime = Time.time;
				}
			}
			else if (velocity < 0.3f && moveSoundAudios != null && moveSoundAudios[currSound] != null)
			{
				moveSoundAudios[currSound].Pause();
			}

			lastPosition = animal.animalTransform.position;

			yield return new WaitForSeconds(0.1f);
		}
	}

	#region Fields
	public float moveSpeed = 1f;
	public float rotateSpeed = 90f;

	/// <summary> Set by AttackAbility </summary>
	[HideInInspector]
	public float delay;

	/// <summary> Direction of moving </summary>
	[Header("Base Move")]
	public Vector3 moveDirection;

	protected PathFindAbility pathFindAbility;

	/// <summary> Some actions that can multiplicate move speed </summary>
	protected Dictionary<UnityEngine.Object, float> multipliersDictionary;

	[Header("Sounds")]
	public float volume = 0.5f;
	public AudioClip[] moveSounds;
	public float soundsDelay = 0;

	private AudioSource[] moveSoundAudios;
	private int currSound = 0;
	private float soundStartTime = 0;
	private float lastSoundsUpdate = 0f;
	private float velocity = 0f;
	private Vector3 lastPosition;
	#endregion

	#region Cached
	private Transform myTransform;
	#endregion
}
