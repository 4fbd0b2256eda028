/*
 * Opens and closes the submenu for one category. Every CategoryButton listens to the static
 * OnSubmenuOpen event, so opening one submenu closes any other that is open. Pressing the button
 * switches between ShowSubmenu and CloseSubmenu. Closing raises OnSubmenuClose, plays the tween
 * backwards, and hides subitems only after tween.duration of real time, so active stays true while
 * the animation runs.
 */
using System.Collections;
using UnityEngine;

public class CategoryButton : MonoBehaviour {
	public delegate void SubmenuOpen();
	public static event SubmenuOpen OnSubmenuOpen;

	public delegate void SubmenuClose();
	public static event SubmenuClose OnSubmenuClose;

	public bool active = false;

	public UI2DSprite icon;

	public GameObject subitems;
	public TweenPosition tween;

	void OnEnable () {
		OnSubmenuOpen += CloseSubmenu;
	}

	void OnDisable () {
		OnSubmenuOpen -= CloseSubmenu;
	}

	void Awake() {
		if (icon == null) icon = GetComponent<UI2DSprite>();
	}

	void Start () {
		ResetSubmenu();
	}

	void OnPress (bool isPressed) {
		if (isPressed) {
			ChangeSubmenuState();
		}
	}

	public void ChangeSubmenuState () {
		if (!active) {
			ShowSubmenu();
		}
		else {
			CloseSubmenu();
		}
	}

	public void CloseSubmenu () {
		// The broadcast reaches closed buttons too, and this guard makes that call harmless for
		// them.
		if (active) StartCoroutine(CloseTween());
	}

	IEnumerator CloseTween () {
		if (OnSubmenuClose != null) OnSubmenuClose();

		tween.PlayReverse();

		// WaitForSecondsRealtime ignores Time.timeScale, so the submenu still closes while the
		// game is paused.
		yield return new WaitForSecondsRealtime(tween.duration);

		active = false;
		subitems.SetActive(false);
	}

	public void ShowSubmenu () {
		// The button unsubscribes itself before raising the event, so it does not close the
		// submenu it is opening. Every other enabled button still runs CloseSubmenu.
		OnSubmenuOpen -= CloseSubmenu;
		if (OnSubmenuOpen != null) OnSubmenuOpen();

		active = true;
		subitems.SetActive(true);
		tween.PlayForward();

		OnSubmenuOpen += CloseSubmenu;
	}

	public void ResetSubmenu () {
		active = false;
		tween.ResetToBeginning();
		subitems.SetActive(false);
	}

	public void SetIcon (Sprite newIcon) {
		if (newIcon != null) {
			icon.sprite2D = newIcon;
		}
	}
}
