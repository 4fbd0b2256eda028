/*
 * Logs the category and item indexes each time an UpgradeButton is pressed, and listens only while
 * this component is enabled.
 */
using UnityEngine;

public class Example_UpgradeButtonOnPress : MonoBehaviour {
	
	void OnEnable () {
		UpgradeButton.OnUpgradeButtonPress += SomeFunction;
	}

	void OnDisable () {
		UpgradeButton.OnUpgradeButtonPress -= SomeFunction;
	}

	void SomeFunction (int categoryIndex, int itemIndex) {
		Debug.Log ("categoryIndex: " + categoryIndex + " | itemIndex: " + itemIndex);
	}
}
