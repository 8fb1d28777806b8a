/*
 * Shows a fading health bar for one Health component: hidden on enable, faded in once health first
 * differs from max, slider tweened toward the current fraction on each change, and faded out on
 * death.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EnemyLifeBar : MonoBehaviour {

	public Image outline;
	public Image shadow;
	public Image background;
	public Image bar;
	public Health healthScript;
	public Slider slider;
	private bool isEnabled;

	private void OnEnable() {
		healthScript.OnHealthChange += OnHealthChange;
		healthScript.OnDead += OnDeath;
		DisableBar ();
	}

	private void OnDisable() {
		// Skips unsubscribing when healthScript is unset or already destroyed.
		if (healthScript != null) {
			healthScript.OnHealthChange -= OnHealthChange;
			healthScript.OnDead -= OnDeath;
		}
	}

	private void OnHealthChange(float maxHealth, float currentHealth) {
		// Once shown, the bar stays visible even if health returns to full.
		if (currentHealth != maxHealth && !isEnabled)
			EnableBar ();
		
		// For example, 30 of 120 health tweens the slider to 0.25 over 0.1 seconds.
		slider.DOValue (currentHealth / maxHealth, 0.1f);
	}

	private void OnDeath(GameObject deadEnemy) {
		DisableBar ();
	}

	private void EnableBar() {
		isEnabled = true;
		background.DOFade (1, 0.1f);
		bar.DOFade (1, 0.1f);
		outline.DOFade (1, 0.1f);
		shadow.DOFade (1, 0.1f);
	}

	private void DisableBar() {
		isEnabled = false;
		background.DOFade (0, 0.1f);
		bar.DOFade (0, 0.1f);
		outline.DOFade (0, 0.1f);
		shadow.DOFade (0, 0.1f);
	}
}
