/*
 * Steps through a row of items and shows one at a time. It also switches between the select, game
 * and optional help containers. Awake expects items to be non-empty and turns on item 0, which
 * matches levelIndex starting at 0. SwitchLeft and SwitchRight wrap around at both ends and record
 * prevIndex before moving, so subclasses can extend them and then react to the new levelIndex.
 */
using UnityEngine;

public class SelectScript : MonoBehaviour
{
	[Header ("Select settings")]
	public bool openHelpOnStart = false;
	public GameObject selectContainer;
	public GameObject gameContainer;
	public GameObject helpContainer;

	public GameObject[] items;
	[HideInInspector]
	public int levelIndex;
	[HideInInspector]
	public int maxIndex;
	[HideInInspector]
	public int prevIndex;


	public virtual void Awake()
	{
		maxIndex = items.Length - 1;
		items[0].SetActive(true);
	}

	public virtual void Start()
	{
		if (openHelpOnStart)
		{
			OpenHelp();
		}
	}

	public virtual void SwitchLeft()
	{
		prevIndex = levelIndex;

		// The index wraps around: with 4 items (maxIndex 3), moving left from 0 lands on 3, and
		// moving right from 3 lands on 0.
		if (levelIndex == 0)
		{
			levelIndex = maxIndex;
		}
		else
			levelIndex--;

		items[prevIndex].SetActive(false);
		items[levelIndex].SetActive(true);
	}

	public virtual void SwitchRight()
	{
		prevIndex = levelIndex;

		if (levelIndex == maxIndex)
			levelIndex = 0;
		else
			levelIndex++;

		items[prevIndex].SetActive(false);
		items[levelIndex].SetActive(true);
	}

	public void ShowSelect()
	{
		selectContainer.SetActive(true);
		gameContainer.SetActive(false);

		if (helpContainer != null)
		{
			helpContainer.SetActive(false);
		}
	}

	public void ShowGame()
	{
		selectContainer.SetActive(false);
		gameContainer.SetActive(true);

		if (helpContainer != null)
		{
			helpContainer.SetActive(false);
		}
	}

	public void OpenHelp()
	{
		// Without a help container nothing changes, so the current screen stays visible.
		if (helpContainer != null)
		{
			selectContainer.SetActive(false);
			helpContainer.SetActive(true);
			gameContainer.SetActive(false);
		}
	}

	public void Load()
	{
		ShowGame();
	}

	public void Close()
	{
		ShowSelect();
	}
}
