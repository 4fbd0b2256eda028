/*
 * Drives a two-level selection menu in which each LevelItem owns a parent panel and a ring of
 * child objects. Select either cycles which panel is shown or cycles the active child inside the
 * current panel, wrapping at both ends. Awake initializes the items, activates child 0 of each and
 * shows panel 0; Start then shows the selection container. Child switches also count presses and
 * call MyShop ad or gift methods depending on the count's parity. Load stores every item's current
 * child index in BroGame.selectIndexes, loads a scene chosen from the first of them and switches
 * to the game container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Select : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened Select.
    /// </summary>
    public static Select Instance;
    /// <summary>
    /// isHelp and isSelect decide whether the Show methods touch helpContainer and
    /// selectItemContainer, which are then used without a null check.
    /// </summary>
    public bool isHelp;
    public bool isSelect;
    public GameObject gameContainer;
    public GameObject helpContainer;
    public GameObject selectItemContainer;
    public GameObject endGameContainer;
    public GameObject JoyStick;

    public LevelItem[] menuItems;
    /// <summary>
    /// Position in menuItems of the panel currently shown, from 0 to maxMenuIndex.
    /// </summary>
    public int menuIndex;
    public int maxMenuIndex;
    /// <summary>
    /// Counts child switches in both directions; its parity picks between an interstitial ad and a
    /// possible gift.
    /// </summary>
    private int index;
    public int prevMenuIndex;



    private void Awake ()
    {
        Instance = this;
        // Must run before any switching, since LevelItem.Init sets the maxChildrenIndex that the
        // wraparound depends on.
        InitLevelItems();
        foreach (LevelItem item in menuItems)
        {
            // Only child 0 is activated; the other children keep the active state they had in the
            // scene.
            item.childrenItems[0].SetActive(true);
        }
        if (gameContainer != null)
            gameContainer.SetActive(false);
        if (selectItemContainer)
            selectItemContainer.SetActive(true);

        // Only panel 0 is made visible here; the other panels keep their scene state.
        menuItems[0].parentContainer.SetActive(true);
    }

    public void Start()
    {
        ShowSelectContainer();
    }

    public void InitLevelItems()
    {
        if (menuItems.Length > 0)
        {
            // For example, 3 items give maxMenuIndex 2. With an empty array nothing is initialized
            // and maxMenuIndex keeps its old value.
            maxMenuIndex = menuItems.Length - 1;
            foreach (LevelItem item in menuItems)
            {
                item.Init();
            }
        }
    }

    public void SwitchLeftParent()
    {
        // When item 0 is a category, navigation is a two-state toggle between panel 0 and the
        // panel picked by item 0's child, not a ring.
        if (!menuItems[0].isCategory)
        {
            prevMenuIndex = menuIndex;
            if (menuIndex == 0)
            {
                menuIndex = maxMenuIndex;
            }
            else
            {
                menuIndex--;
            }

            // Hide the old panel before showing the new one; when both indexes match, the same
            // panel ends shown.
            menuItems[prevMenuIndex].parentContainer.SetActive(false);
            menuItems[menuIndex].parentContainer.SetActive(true);
        }
        else
        {
            // Returns to the category panel and hides the panel picked by item 0's current child.
            menuIndex = 0;
            menuItems[0].parentContainer.SetActive(true);
            menuItems[menuItems[0].childrenIndex + 1].parentContainer.SetActive(false);
        }
        
    }

    public void SwitchRightParent()
    {
        if (!menuItems[0].isCategory)
        {
            prevMenuIndex = menuIndex;
            // With maxMenuIndex 2, pressing right on panel 2 wraps to panel 0.
            if (menuIndex == maxMenuIndex)
            {
                menuIndex = 0;
            }
            else
            {
                menuIndex++;
            }

            menuItems[prevMenuIndex].parentContainer.SetActive(false);
            menuItems[menuIndex].parentContainer.SetActive(true);
        }
        else
        {
            // Panel 0 is the category itself, so the chosen child maps to the panel one past it:
            // childrenIndex 0 opens panel 1, childrenIndex 2 opens panel 3.
            menuIndex = menuItems[0].childrenIndex + 1;
            menuItems[menuIndex].parentContainer.SetActive(true);
            menuItems[0].parentContainer.SetActive(false);
        }

    }

    public void SwitchLeftChild()
    {
        menuItems[menuIndex].SwitchLeft();
        // Odd counts (1, 3, …) show an interstitial. Even counts can show a gift only when isBlack
        // is true: gift 6 on panel 0 if isCJOK is false, gift 5 on panel 1 if isPFOK is false.
        index = index + 1;
        if (index % 2 == 1)
        {
            MyShop.Ins.showInsertAds();
        }

        if(MyShop.Ins.isBlack())
        {
            if (menuIndex == 0 && RewardedVideoController.Instance.isCJOK() == false && index % 2 == 0)
            {
                MyShop.Ins.showGift(6);
            }
            if (menuIndex == 1 && RewardedVideoController.Instance.isPFOK() == false && index % 2 == 0)
            {
                MyShop.Ins.showGift(5);
            }
        }
        
    }

    public void SwitchRightchild()
    {
        menuItems[menuIndex].SwitchRight();
        // Counts presses the same way as SwitchLeftChild, so the ad and gift sequence continues
        // across both directions.
        index = index + 1;
        if (index % 2 == 1)
        {
            MyShop.Ins.showInsertAds();
        }
        if (MyShop.Ins.isBlack())
        {
            if (menuIndex == 0 && RewardedVideoController.Instance.isCJOK() == false && index % 2 == 0)
            {
                MyShop.Ins.showGift(6);
            }
            if (menuIndex == 1 && RewardedVideoController.Instance.isPFOK() == false && index % 2 == 0)
            {
                MyShop.Ins.showGift(5);
            }
        }
    }

    public void ShowHelpContainer()
    {
        if (gameContainer)
        {
            gameContainer.SetActive(false);
        }
         
        if (helpContainer)
        {
            helpContainer.SetActive(true);
        }
           
        if (isSelect)
        {
            selectItemContainer.SetActive(false);
        }

    }

    public void ShowSelectContainer()
    {
        if (gameContainer)
        {
            gameContainer.SetActive(false);
        }
            
        if (selectItemContainer)
        {
            selectItemContainer.SetActive(true);
        }
            
        if (isHelp)
        {
            helpContainer.SetActive(false);
        }

    }

    public void ShowGameContainer()
    {
        if (gameContainer)
        {
            gameContainer.SetActive(true);
        }

        
        if (isHelp)
        {
            helpContainer.SetActive(false);
        }
             
        if (isSelect)
        {
            selectItemContainer.SetActive(false);
        }

    }

    public void ShowGameOver()
    {

    }

    public void Load()
    {
        MyShop.Ins.showNEWGift();

        // One entry per menu item, in menuItems order, each being that item's current
        // childrenIndex.
        BroGame.selectIndexes = GatherIndexes();

        // The scene build index is 2 plus the first item's child, so childrenIndex 1 loads scene
        // 3.
        StartCoroutine(LoadNewLevel(2+BroGame.selectIndexes[0]));

        // Runs right after the load starts, without waiting for it to finish.
        ShowGameContainer();
        if (JoyStick)
        {
            JoyStick.SetActive(true);
        }
    }

    private int[] GatherIndexes ()
    {
        List<int> indexes = new List<int>();

        foreach(LevelItem item in menuItems)
        {
            indexes.Add(item.childrenIndex);
        }

        return indexes.ToArray();
    }

    IEnumerator LoadNewLevel(int index)
    {
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(index);

        // Without a LoadingScreen the coroutine ends at once, but the started scene load still
        // proceeds on its own.
        if (LoadingScreen.Instance)
        {
            // Wait until the asynchronous scene fully loads
            StartCoroutine(LoadingScreen.Instance.LabelUpdate());
            while (!asyncOperation.isDone)
            {
                yield return null;
            }
        }
    }
}
/// <summary>
/// One menu row: a parent panel plus children of which one is active at a time, tracked by
/// childrenIndex.
/// </summary>
[Serializable]
public class LevelItem
{
    public bool isCategory;
    public GameObject parentContainer;
    public GameObject[] childrenItems;
    /// <summary>
    /// Index of the active child; Select reads it to map category choices to panels and to build
    /// selectIndexes.
    /// </summary>
    public int childrenIndex;
    public int maxChildrenIndex;
    public int prevChildrenIndex;


    public void Init()
    {
        // Must be called before SwitchLeft or SwitchRight. An empty array gives -1.
        maxChildrenIndex = childrenItems.Length - 1;
    }

    public void SwitchLeft()
    {
        prevChildrenIndex = childrenIndex;
        if (childrenIndex == 0)
        {
            childrenIndex = maxChildrenIndex;
        }
        else
        {
            childrenIndex--;
        }
        // The old child is hidden before the new one is shown, so with a single child (both
        // indexes 0) it ends up active.
        childrenItems[prevChildrenIndex].SetActive(false);
        childrenItems[childrenIndex].SetActive(true);
    }

    public void SwitchRight()
    {
        prevChildrenIndex = childrenIndex;
        if (childrenIndex == maxChildrenIndex)
        {
            childrenIndex = 0;
        }
        else
        {
            childrenIndex++;
        }
        childrenItems[prevChildrenIndex].SetActive(false);
        childrenItems[childrenIndex].SetActive(true);
    }
}
