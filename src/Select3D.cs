/*
 * Cycles through SelectItems one active object at a time, wrapping at both ends, but only while
 * Bool is true. SetBoolTrue enables cycling, shows the current item and calls MyShop's
 * showNEWGift. SetBoolFalse blocks cycling without hiding anything.
 */
using UnityEngine;

public class Select3D : MonoBehaviour {
    public GameObject[] SelectItems;
    public bool Bool;
    int index;
    int prevIndex;
    int maxIndex;

    public void SetBoolTrue()
    {
        Bool = true;
        SelectItems[index].SetActive(true);
        MyShop.Ins.showNEWGift();
    }

    public void SetBoolFalse()
    {
        Bool = false;
    }

    public void Left()
    {
        if (Bool)
        {
            prevIndex = index;
            if (index == 0)
            {
                index = maxIndex;
            }
            else
            {
                index--;
            }

            SelectItems[prevIndex].SetActive(false);
            SelectItems[index].SetActive(true);
        }
    }

    public void Right()
    {
        if (Bool)
        {
            prevIndex = index;
            if (index == maxIndex)
            {
                index = 0;
            }
            else
            {
                index++;
            }

            SelectItems[prevIndex].SetActive(false);
            SelectItems[index].SetActive(true);
        }
    }



    void Start () {
        // Until Start runs, maxIndex is 0, so Left and Right stay on item 0.
        maxIndex = SelectItems.Length - 1;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
