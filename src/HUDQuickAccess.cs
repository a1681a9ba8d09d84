/*
 * Shows the five button-hint images while this component is enabled and hides them when it is
 * disabled, skipping any that are not assigned.
 */
using UnityEngine;

public class HUDQuickAccess : MonoBehaviour {

	public GameObject imageA;
	public GameObject imageB;
	public GameObject imageX;
	public GameObject imageY;
	public GameObject imageSelect;

	void OnEnable() {
		if (imageA != null) {
			imageA.SetActive(true);
		}

		if (imageB != null) {
			imageB.SetActive(true);
		}

		if (imageX != null) {
			imageX.SetActive(true);
		}

		if (imageY != null) {
			imageY.SetActive(true);
		}

		if (imageSelect != null) {
			imageSelect.SetActive(true);
		}
	}

	/// <summary>
	/// Mirrors OnEnable; Unity also calls OnDisable when the object is deactivated or destroyed, so
	/// the images follow it.
	/// </summary>
	void OnDisable() {
		if (imageA != null) {
			imageA.SetActive(false);
		}

		if (imageB != null) {
			imageB.SetActive(false);
		}

		if (imageX != null) {
			imageX.SetActive(false);
		}

		if (imageY != null) {
			imageY.SetActive(false);
		}

		if (imageSelect != null) {
			imageSelect.SetActive(false);
		}
	}
}
