/*
 * Shows a world-space health bar, and optionally an action point counter, above the animal and
 * keeps both turned toward the camera. AbilityStart builds both canvases from prefabs before
 * calling the base start. Act then eases the bar toward the Health ratio on each refresh.
 */
using UnityEngine;
using UnityEngine.UI;

[TargetRefresh(refreshType = RefreshMask.Update)]
[Prefix("Бар здоровья", "Health bar", PrefixAttribute.PrefixType.Show)]
[RequiredAbility(typeof(Health))]
public class HealthBarAbility : PassiveAbility
{
	public override void AbilityStart()
	{
		health = GetAbility<Health>();

		healthBarCanvas = Instantiate(canvasHealthBar, transform.position, transform.rotation, transform);
		healthBarCanvas.worldCamera = Camera.main;

		// The bar image is the first Image under the canvas's first grandchild, so the prefab
		// layout must keep it there.
		barFill = healthBarCanvas.transform.GetChild(0).GetChild(0).GetComponentInChildren<Image>();
		lerpingFillAmount = fillAmount;

		// A zero axis means no size was set, so the bar's own size becomes the full-health width.
		if (originSize.x == 0 || originSize.y == 0)
		{
			originSize = barFill.rectTransform.sizeDelta;
		}

		if (canvasActionPoints != null)
		{
			energyCanvas = Instantiate(canvasActionPoints, transform.position + energyCanvasOffset, transform.rotation, transform);
			energyCanvas.worldCamera = Camera.main;

			energyText = energyCanvas.transform.GetChild(0).GetChild(0).GetComponentInChildren<Text>();
		}

		base.AbilityStart();
	}

	public override void Act()
	{
		// Aligns the canvas with the camera's orientation rather than pointing it at the camera's
		// position.
		healthBarCanvas.transform.LookAt(transform.position + (healthBarCanvas.worldCamera.transform.rotation * Vector3.forward), healthBarCanvas.worldCamera.transform.rotation * Vector3.up);

		// The float casts avoid integer division; unscaled time keeps the bar easing even when
		// Time.timeScale is 0.
		lerpingFillAmount = Mathf.Lerp(lerpingFillAmount, (float)health.Value / (float)health.maxValue, Time.unscaledDeltaTime * 4f);

		switch (barFill.type)
		{
			case Image.Type.Filled:
				barFill.fillAmount = lerpingFillAmount;
				break;

			// Images that are not Filled shrink in width instead; 30 of 100 health on a 200-wide
			// bar settles at 60.
			default:
				Vector2 size = barFill.rectTransform.sizeDelta;
				size.x = lerpingFillAmount * originSize.x;
				barFill.rectTransform.sizeDelta = size;
				break;
		}

		if (energyCanvas != null)
		{
			energyCanvas.transform.LookAt(transform.position + energyCanvasOffset + (energyCanvas.worldCamera.transform.rotation * Vector3.forward), energyCanvas.worldCamera.transform.rotation * Vector3.up);

			energyText.text = animal.ActionPoints.ToString();
		}
	}

	#region Fields
	[SerializeField]
	private Canvas canvasHealthBar;

	[SerializeField]
	private Canvas canvasActionPoints;
	public Vector3 energyCanvasOffset;

	private Canvas healthBarCanvas;
	private Image barFill;

	[HideInInspector]
	public Canvas energyCanvas;
	private Text energyText;
	#endregion

	#region Private
	private Health health;
	private float fillAmount = 1f;
	private float lerpingFillAmount = 1f;
	private Vector2 originSize;
	#endregion
}
