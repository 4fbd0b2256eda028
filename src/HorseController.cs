/*
 * Drives the player animal. Each frame, Move turns first-person forward input into the animator's
 * MoveSpeed and Turning rotates by the turnSpeed that the UI button handlers set. Update also
 * refreshes the health bar and counts down a hit-immunity timer. A trigger tagged "Kitten" costs
 * 20 HP and starts that timer. At zero HP, GameOver is called while the game is running.
 */
using UnityEngine;
using System;
using UnityStandardAssets.Characters.FirstPerson;

public class HorseController : MonoBehaviour {
    public static HorseController Instance;
    public AnimalController controller;
    public Animator[] animators;

    public Animator modelAnimator;
    public FirstPersonController FPS;
    public int animationNumber;
    bool animationHelper;
    public BroGame BG;

    public float rotationSpeed = 10.0f;

    float moveSpeed;
    int turnSpeed;
    void Awake() {
        Instance = this;
    }

    void Start() {
        BG = BroGame.Instance;
        int min = 2;
        int max = 5;
        // The integer range excludes 5, so the idle animation number is 2, 3 or 4.
        animationNumber = UnityEngine.Random.Range(min,max);
    }

    void Update() {
        Move();
        Turning();
        // HP is a float, so HP 60 fills the bar to 0.6.
        HPlabel.fillAmount = HP / 100;
        // The timer keeps falling until it goes below zero, and only then is the hit indicator
        // hidden.
        if (immortalMouse >= 0) {
            immortalMouse -= Time.deltaTime;
        } else {
            meow.SetActive(false);
        }

        if (HP <= 0) {
            if (BG.isStart) {
                BG.GameOver();
            }
        }
    }

    void Move() {
        moveSpeed = FPS.m_Input.y;
        // Forward input switches the controller to running and backward input to walking, forcing
        // moveSpeed to ±1 on the switching frame.
        if (FPS.m_IsWalking && FPS.m_Input.y > 0) {
            FPS.m_IsWalking = false;
            moveSpeed = 1;
        } else if (!FPS.m_IsWalking && FPS.m_Input.y < 0) {
            FPS.m_IsWalking = true;
            moveSpeed = -1;
        }
        if (modelAnimator) {
            if (FPS.m_Input.y != 0) {
                // This reduces to the sign of moveSpeed. For example, input 0.4 gives 0.4*0.4/0.4
                // = 0.4, which becomes 1.
                moveSpeed = Mathf.Sign(moveSpeed*moveSpeed/moveSpeed);
                modelAnimator.SetFloat("MoveSpeed",moveSpeed);
                animationHelper = true;
            } else {
                // A new idle number is drawn only on the first frame without input, not every
                // frame.
                if (animationHelper) {
                    int min = 2;
                    int max = 5;
                    animationNumber = UnityEngine.Random.Range(min,max);
                    animationHelper = false;
                }
                modelAnimator.SetFloat("MoveSpeed",animationNumber);
            }
        }
        // Cleared each frame, so a value set by a button handler lasts only until the next Move.
        moveSpeed = 0f;
    }

    public void MoveForwardPress() {
        moveSpeed = 1;
        modelAnimator.SetFloat("MoveSpeed",moveSpeed);
        FPS.m_IsWalking = false;
        Debug.Log(moveSpeed);

    }

    public void MoveForwardRelease() {
        moveSpeed = 0;
        modelAnimator.SetFloat("MoveSpeed",moveSpeed);
        Debug.Log(animationNumber);
        Debug.Log(moveSpeed);
    }

    public void MoveBackPress() {
        moveSpeed = -1;
        FPS.m_IsWalking = true;
    }

    public void MoveBackRelease() {
        moveSpeed = 0;
        int min = 2;
        int max = 5;
        animationNumber = UnityEngine.Random.Range(min,max);
        Debug.Log(animationNumber);
    }

    public void TurnLeft() {
        turnSpeed = -1;
        modelAnimator.SetInteger("TurnSpeed",turnSpeed);
        // Turning while not moving forward sets moveSpeed to -1.
        if(moveSpeed != 1){
            moveSpeed = -1;
        }
    }
    public void TurnRight() {
        turnSpeed = 1;
        modelAnimator.SetInteger("TurnSpeed",turnSpeed);
        if(moveSpeed != 1){
            moveSpeed = -1;
        }
    }
    public void TurnRelease() {
        turnSpeed = 0;
        modelAnimator.SetInteger("TurnSpeed",turnSpeed);
        if (moveSpeed != 1) {
            moveSpeed = 0;
        }
    }

    void Turning() {
        if(turnSpeed == -1){
            // rotationSpeed is in degrees per second. At 10 and a 0.02 s frame, the animal turns
            // 0.2 degrees.
            transform.Rotate(Vector3.down * rotationSpeed * Time.deltaTime);
        }
        else if (turnSpeed == 1) {
            transform.Rotate(Vector3.up * rotationSpeed * Time.deltaTime);
        } else {
            transform.Rotate(Vector3.zero);
        }
    }

    /// <summary>
    /// The index must lie within animators.
    /// </summary>
    public void SetAnimatorByIndex(int index) {
        animators[index].gameObject.SetActive(true);
        controller.SetAnimator(animators[index]);
    }

    public float HP;
    public UI2DSprite HPlabel;
    public GameObject meow;
    public float immortalMouse;

    public void OnTriggerEnter(Collider other) {
        // Hits are ignored while the immunity timer is above zero.
        if (other.tag == "Kitten" && immortalMouse <= 0) {
            meow.SetActive(true);
            HP = HP - 20;
            immortalMouse = 5;
        }
        if (other.tag == "Man") {
            other.GetComponent<ManTerrified>().EnterMouse();
        }
    }

}
