using UnityEngine;

public class AnimalController : MonoBehaviour {
    public Animator animator;

    /// <summary>
    /// Keeps the shown skin's animator as the one this animal drives.
    /// </summary>
    public void SetAnimator(Animator newAnimator) {
        animator = newAnimator;
    }
}
