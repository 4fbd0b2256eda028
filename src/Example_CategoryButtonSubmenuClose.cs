/*
 * Logs a message whenever any CategoryButton starts closing its submenu, and listens only while
 * enabled.
 */
using UnityEngine;

public class Example_CategoryButtonSubmenuClose : MonoBehaviour {

	void OnEnable () {
		CategoryButton.OnSubmenuClose += SomeFunction;
	}

	void OnDisable () {
		CategoryButton.OnSubmenuClose -= SomeFunction;
	}

	void SomeFunction () {
		Debug.Log ("Category Submenu Close!");
	}
}
