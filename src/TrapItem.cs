/*
 * One-time trap: when the Player touches it, it takes 20 HP from the HorseController, plays the
 * trap sound, disables itself and notifies BroGame through IncraseCountPickUpItems. isFound keeps
 * it from firing twice.
 */
using UnityEngine;

public class TrapItem : MonoBehaviour {
    private BroGame GS;

    public bool isFound = false;
    public GameObject SR;
    public AudioClip trap;
    // Use this for initialization
    void Start () {
        GS = BroGame.Instance;
    }
	
	// Update is called once per frame
	void Update () {
        if (isFound == false)
        {
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Player" && !isFound)
        {
            col.GetComponent<HorseController>().HP -= 20;
            SoundPlayer.Instance.PlaySound(trap);
            isFound = true;
            gameObject.SetActive(false);
            GS.IncraseCountPickUpItems();

        }
    }
}
