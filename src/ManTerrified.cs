using UnityEngine;

public class ManTerrified : MonoBehaviour {
    public GameObject terrifiedMarker;

    /// <summary>
    /// The mouse touched this man: he is terrified, shown by his marker.
    /// </summary>
    public void EnterMouse() {
        terrifiedMarker.SetActive(true);
    }
}
