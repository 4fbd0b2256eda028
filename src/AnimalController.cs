using UnityEngine;

public class AnimalController : MonoBehaviour {
    /// <summary>
    /// Makes the shown skin's animator the one this animal's HorseController drives.
    /// </summary>
    public void SetAnimator(Animator newAnimator) {
        GetComponent<HorseController>().modelAnimator = newAnimator;
    }
}
