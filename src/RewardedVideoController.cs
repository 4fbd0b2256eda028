/*
 * Runs the in-game economy of coins, rewarded videos and locked items as one scene-wide
 * controller. Awake wires AdMob video events to the sound and dialog handlers, then works out
 * multipliers, shop prices and the video reward from the lockItems lists, and loads the saved coin
 * balance from PlayerPrefs. UI buttons call the Show/Close/Yes dialog methods, which record the
 * current lock item or time-based item; video results come back through AdMob events or
 * javaToU3d_back and act on whatever is current. The balance is saved under "shopcurrency" each
 * time currency is added.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class RewardedVideoController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it is only valid once this component has woken.
	/// </summary>
	public static RewardedVideoController Instance;

	[Header("Clear All Player Prefs")]
	public bool clearPrefsOnStart;

	public bool debug;

	[Header("LockItem Settings")]
	public bool noLockItems;

	public LockItem currentLockItem;

	[Header("Shop Settings")]
	public bool autogenerateShopPrices;

	/// <summary>
	/// When true, the inspector value of currency seeds the balance on the first run only.
	/// </summary>
	public bool useCustomCurrency;

	/// <summary>
	/// The inspector value is read once in Awake as a starting amount, then replaced by the saved
	/// balance.
	/// </summary>
	public int currency;

	public bool dontUseMultipliers;

	public UILabel multiplierLabel;

	public UILabel currencyLabel;

	public UILabel currentLockItemPriceLabel;

	public UILabel buyPriceLabel;

	[Header("Simple Lock UI")]
	public GameObject simpleLockUI;

	public GameObject simpleLockDialogUI;

	[Header("Shop Lock UI")]
	public GameObject shopLockUI;

	public GameObject shopLockDialogUI;

	[Header("Reward Settings")]
	public GameObject rewardDialogUI;

	public UILabel rewardAmountLabel;

	public GameObject rewardDialogUIFree;

	public UILabel rewardAmountLabelFree;

	private TimeBasedItem currentTimeBasedItem;

	[Header("Audio Settings")]
	public AudioClip successSound;

	public AudioClip denySound;

	private AudioSource aSource;

	public List<ListOfList> lockItems = new List<ListOfList>();

	/// <summary>
	/// Indexed by an item's position inside its list; the same array supplies prices, AddCurrency
	/// multipliers and the multiplier label.
	/// </summary>
	public float[] itemsRewardMultiplier = new float[] { 1f, 1.25f, 1.25f, 2f, 3f, 4f, 5f };

	/// <summary>
	/// Recomputed by CheckForVideoRewardIncrease; the inspector value is kept in
	/// startVideoRewardAmount as the base.
	/// </summary>
	public int videoRewardAmount = 2000;

	/// <summary>
	/// Overwritten in Awake with a quarter of videoRewardAmount, so the inspector value is not
	/// used.
	/// </summary>
	public int freeRewardAmount = 500;

	private List<LockItem> shopItems = new List<LockItem>();

	private int startVideoRewardAmount;

	private TypeOfReward currentRewardType;

	private int startCurrency;

	public delegate void RVLoadedEvent();

	public static event RVLoadedEvent OnRewardedVideoControllerLoad;

	//FREE REWARD
	public void FreeReward()
	{
        AddCurrency(freeRewardAmount);
	}

	//VIDEO REWARD
	public void VideoReward()
	{
        AddCurrency(videoRewardAmount);
    }

	/// <summary>
	/// Removes exactly the handlers Awake added, so the static AdMob events keep no handlers on a
	/// destroyed controller.
	/// </summary>
	private void OnDestroy()
	{
		AdMob.OnRewardedVideoShown -= PlaySuccess;
		AdMob.OnRewardedVideoShown -= CloseRewardDialog;
		AdMob.OnRewardedVideoShown -= CloseSimpleLockDialog;
		AdMob.OnRewardedVideoShown -= CloseShopLockDialog;
		AdMob.OnRewardedVideoNotShown -= PlayDeny;
		AdMob.OnRewardedVideoNotShown -= CloseRewardDialog;
		AdMob.OnRewardedVideoNotShown -= CloseSimpleLockDialog;
		AdMob.OnRewardedVideoNotShown -= CloseShopLockDialog;
	}

	private void Awake()
	{
		Instance = this;

		AdMob.OnRewardedVideoShown += PlaySuccess;
		AdMob.OnRewardedVideoShown += CloseRewardDialog;
		AdMob.OnRewardedVideoShown += CloseSimpleLockDialog;
		AdMob.OnRewardedVideoShown += CloseShopLockDialog;
		AdMob.OnRewardedVideoNotShown += PlayDeny;
		AdMob.OnRewardedVideoNotShown += CloseRewardDialog;
		AdMob.OnRewardedVideoNotShown += CloseSimpleLockDialog;
		AdMob.OnRewardedVideoNotShown += CloseShopLockDialog;

        // The base is captured before InitLockItems changes videoRewardAmount, and
        // freeRewardAmount must be set before price generation uses it.
        startVideoRewardAmount = videoRewardAmount;
		freeRewardAmount = videoRewardAmount / 4;
		UpdateRewardLabel();
		// May deactivate this object; the rest of Awake still runs, but Start is not called while
		// it stays inactive.
		CheckForVideoAds();
		InitAudioSource();
		InitListItems();
		InitLockItems();
		// Keep the inspector amount before the saved balance replaces it.
		startCurrency = currency;
		currency = PlayerPrefs.GetInt("shopcurrency", 0);
		if (debug && currency == 0)
		{
			AddCurrency(100000);
		}
		// HasKey is false only on a first run; AddCurrency then saves, so later runs skip this.
		if (useCustomCurrency && !PlayerPrefs.HasKey("shopcurrency"))
		{
			AddCurrency(startCurrency);
		}
		UpdateCurrencyUI();
		if (dontUseMultipliers && multiplierLabel != null)
		{
            multiplierLabel.transform.parent.gameObject.SetActive(false);
        }
	}

	private void Start()
	{
		if (OnRewardedVideoControllerLoad != null)
		{
			OnRewardedVideoControllerLoad();
		}
	}

	private void CheckForVideoAds()
	{
		if (AdMob.Instance != null && !AdMob.Instance.useRewardBasedVideo)
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Assigns multipliers by position in each list, e.g. the third item gets
	/// itemsRewardMultiplier[2] = 1.25. Items past the array's end are logged and keep their
	/// existing multiplier, yet still get useMultiplier set.
	/// </summary>
	private void InitListItems()
	{
		for (int i = 0; i < lockItems.Count; i++)
		{
			int multiplierIndex = 0;
			foreach (ListItem listItem in lockItems[i].listItems)
			{
				listItem.useMultiplier = !dontUseMultipliers;
				if (multiplierIndex < itemsRewardMultiplier.Length)
				{
					listItem.multiplier = itemsRewardMultiplier[multiplierIndex];
					multiplierIndex++;
					continue;
				}
				Debug.LogError("LockItems array length more than ItemsRewardMultiplier array length!! LockItems array #" + i);
			}
		}
	}

	private void InitLockItems()
	{
		if (noLockItems)
		{
			return;
		}
		if (lockItems.Count == 0)
		{
			Debug.LogError("Lock items array is empty!");
			CheckForVideoRewardIncrease();
			return;
		}
		for (int i = 0; i < lockItems.Count; i++)
		{
			// Both counters start at 2 when a list is shorter than the multiplier array, shifting
			// its indices and prices by one step.
			int shopPosition = 1;
			int itemPosition = 1;
			if (lockItems[i].listItems.Count < itemsRewardMultiplier.Length)
			{
				shopPosition++;
				itemPosition++;
			}
			foreach (ListItem listItem in lockItems[i].listItems)
			{
				LockItem lockItem = listItem.lockItem;
				// Lists are spaced ten apart: in list 1 with five items the positions start at 2,
				// giving indices 12 to 16.
				lockItem.itemIndex = i * 10 + itemPosition;
				lockItem.InitLockItem();
				if (lockItem.typeLock == TypeOfLock.Shop)
				{
					if (autogenerateShopPrices && !lockItems[i].useCustomPrices)
					{
						float multiplier = 1f;
						if (listItem.useMultiplier)
						{
							multiplier = listItem.multiplier;
						}
						// With the defaults, free 500 and base 2000: shopPosition 2 and multiplier
						// 1.25 give 500 * 1 + (int)(1000 * 2.5) = 3000. The base halves with
						// integer division first.
						listItem.price = lockItem.price = freeRewardAmount * (shopPosition - 1) + (int)(startVideoRewardAmount / 2 * (shopPosition * multiplier));
					}
					shopItems.Add(lockItem);
					shopPosition++;
				}
				itemPosition++;
			}
		}
		CheckForVideoRewardIncrease();
	}

	private void InitAudioSource()
	{
		aSource = gameObject.AddComponent<AudioSource>();
		aSource.spatialBlend = 0f;
	}

	public void SetLockItem(LockItem item)
	{
		// With a global lock active, the call only clears the current item and does not select the
		// new one.
		if (currentLockItem != null && currentLockItem.useGlobalLock)
		{
			ClearLockItem();
			return;
		}
		ClearLockItem();
		currentLockItem = item;
		if (currentLockItem.typeLock == TypeOfLock.Simple)
		{
			// A simple lock is unlocked by the next successful video; ClearLockItem removes this
			// handler again.
			AdMob.OnRewardedVideoShown += currentLockItem.Unlock;
		}
		else if (currentLockItem.typeLock == TypeOfLock.Shop)
		{
			currentLockItemPriceLabel.text = currentLockItem.price.ToString();
			buyPriceLabel.text = "-" + currentLockItem.price;
		}
		// Only indices 2 to 9 pass, i.e. items in the first list; index 3 shows
		// itemsRewardMultiplier[2].
		if (item.itemIndex / 10 == 0 && !dontUseMultipliers && item.itemIndex != 1 && multiplierLabel != null && item.itemIndex - 1 > 0 && itemsRewardMultiplier.GetValue(item.itemIndex - 1) != null)
		{
			multiplierLabel.text = itemsRewardMultiplier[item.itemIndex - 1].ToString();
            multiplierLabel.transform.parent.gameObject.SetActive(true);
        }
	}

	public void ClearLockItem()
	{
		if (currentLockItem != null)
		{
			AdMob.OnRewardedVideoShown -= currentLockItem.Unlock;
			currentLockItem = null;
		}
	}

	public void SetTimeBasedItem(TimeBasedItem item)
	{
		ClearTimeBasedItem();
		currentTimeBasedItem = item;
		AdMob.OnRewardedVideoShown += currentTimeBasedItem.OnVideoShown;
	}

	private void ClearTimeBasedItem()
	{
		if (currentTimeBasedItem != null)
		{
			AdMob.OnRewardedVideoShown -= currentTimeBasedItem.OnVideoShown;
			currentTimeBasedItem = null;
		}
	}

    public void ShowVideoBanner() {
        gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "151");
    }

	/// <summary>
	/// Adds a bonus for each available shop item: a quarter of the base, rounded down to hundreds,
	/// or to tens when the base is below 100. Base 2000 with three available items gives 2000 + 3 *
	/// 500 = 3500; base 90 gives 20 per item.
	/// </summary>
	private void CheckForVideoRewardIncrease()
	{
		int bonus = 0;
		int roundTo = 100;
		if (startVideoRewardAmount < roundTo)
		{
			roundTo /= 10;
		}
		foreach (LockItem shopItem in shopItems)
		{
			if (shopItem.available)
			{
				bonus += startVideoRewardAmount / 4 / roundTo * roundTo;
			}
		}
		videoRewardAmount = startVideoRewardAmount + bonus;
		UpdateRewardLabel();
	}

	/// <summary>
	/// The default -1 means show the current field value instead of an explicit one.
	/// </summary>
	private void UpdateRewardLabel(int value = -1)
	{
		if (value == -1)
		{
			rewardAmountLabel.text = "+" + videoRewardAmount;
		}
		else
		{
			rewardAmountLabel.text = "+" + value;
		}
	}

	private void UpdateRewardLabelFree(int value = -1)
	{
		if (value == -1)
		{
			rewardAmountLabelFree.text = "+" + freeRewardAmount;
		}
		else
		{
			rewardAmountLabelFree.text = "+" + value;
		}
	}

	/// <summary>
	/// A true flag hides the panel for that lock type, a false one shows it.
	/// </summary>
	public void UpdateLockUI(TypeOfLock typeLock, bool flag)
	{
		if (typeLock == TypeOfLock.Simple)
		{
			simpleLockUI.SetActive(!flag);
		}
		else if (typeLock == TypeOfLock.Shop)
		{
			shopLockUI.SetActive(!flag);
		}
	}

	public void CloseLockUI(TypeOfLock typeLock)
	{
		if (typeLock == TypeOfLock.Simple)
		{
			simpleLockUI.SetActive(false);
		}
		else if (typeLock == TypeOfLock.Shop)
		{
			shopLockUI.SetActive(false);
		}
		if (multiplierLabel != null)
        {
            multiplierLabel.transform.parent.gameObject.SetActive(false);
        }
	}

	public void ShowSimpleLockDialog()
	{
		simpleLockDialogUI.SetActive(true);
	}

	public void CloseSimpleLockDialog()
	{
		simpleLockDialogUI.SetActive(false);
		// Global locks stay selected after the dialog closes; others are released so a later video
		// does not unlock them.
		if (currentLockItem != null && !currentLockItem.useGlobalLock)
		{
			ClearLockItem();
		}
	}

	public void SimpleLockDialogYes()
	{
		// A successful video result reaches javaToU3d_back as "152", which unlocks the current
		// lock item.
		MyShop.Ins.payListener.videoReward = new Action<bool>(res =>
		{
			if (res) this.javaToU3d_back("152");
			return;
		});

		MyShop.Ins.showVideo();

	}

	public void ShowShopLockDialog()
	{
		shopLockDialogUI.SetActive(true);
	}

	public void CloseShopLockDialog()
	{
		shopLockDialogUI.SetActive(false);
	}

	public void ShopLockDialogYes()
	{
		// After Buy, the label and the video reward are recomputed, since availability of shop
		// items affects the bonus.
		if (CanBuy(currentLockItem.price))
		{
			CloseShopLockDialog();
			currentLockItem.Buy();
			UpdateCurrencyUI();
			CheckForVideoRewardIncrease();
			PlaySound(successSound);
		}
		else {

			MyShop.Ins.showToast("金币不足");
			PlaySound(denySound);
		}
	}

	public void ShowRewardDialog(TypeOfReward rewardType)
	{
		// Remembered for RewardDialogYes, which branches on it.
		currentRewardType = rewardType;
		if (rewardType == TypeOfReward.Free)
		{
			UpdateRewardLabelFree(freeRewardAmount);
			rewardDialogUIFree.SetActive(true);
		}
		else if (rewardType == TypeOfReward.Video)
		{
			UpdateRewardLabel(videoRewardAmount);
			rewardDialogUI.SetActive(true);
		}
	}

	public void CloseRewardDialog()
	{
		ClearTimeBasedItem();
		rewardDialogUI.SetActive(false);
		rewardDialogUIFree.SetActive(false);
	}

	public void RewardDialogYes()
	{
		// The lock item is released first so a video shown for a reward cannot also trigger its
		// Unlock.
		LockItem lockItem = currentLockItem;
		ClearLockItem();
		if (currentRewardType == TypeOfReward.Video)
		{
			ShowVideoBanner();
			return;
		}
		if (currentRewardType == TypeOfReward.Free)
		{
			currentTimeBasedItem.OnVideoShown();
			CloseRewardDialog();
			PlaySuccess();
			// Only the field is restored; no Unlock handler is added back.
			currentLockItem = lockItem;
		}
	}

	public void PlaySound(AudioClip clip)
	{
		aSource.PlayOneShot(clip);
	}

	private void PlayDeny()
	{
		PlaySound(denySound);
	}

	private void PlaySuccess()
	{
		PlaySound(successSound);
	}

	private static int secs;

	private static int mins;

	private static int hours;

	private static float microsecs;

	private static string result = string.Empty;

	/// <summary>
	/// Above one hour the result is hours and minutes, otherwise minutes and seconds: 3725 gives
	/// "1h:02m", 125 gives "2m:05s". The static fields are shared by every call.
	/// </summary>
	public static string SecondsToTime(float seconds)
	{
		microsecs = seconds - (int)seconds;
		if (seconds > 3600f)
		{
			hours = (int)seconds / 3600;
			mins = (int)seconds / 60 - hours * 60;
			result = string.Format("{0:0}h:{1:00}m", hours, mins);
		}
		else
		{
			secs = (int)seconds % 60;
			mins = (int)seconds / 60;
			result = string.Format("{0:0}m:{1:00}s", mins, secs);
		}
		return result;
	}

	/// <summary>
	/// Scales by the item's multiplier only when multipliers are on and the index fits the array:
	/// value 100 with index 3 adds 200. With an index it returns the scaled amount, without one the
	/// raw value.
	/// </summary>
	public int AddCurrency(int value, int itemIndex = -1)
	{
		float multiplier = 1f;
		if (!dontUseMultipliers && itemIndex != -1 && itemIndex < itemsRewardMultiplier.Length)
		{
			multiplier = itemsRewardMultiplier[itemIndex];
		}
		currency += (int)(value * multiplier);
		SaveCurrency();
		UpdateCurrencyUI();
		if (itemIndex != -1)
		{
			return (int)(value * multiplier);
		}
		return value;
	}

	public float GetItemRewardMultiplierByIndex(int itemIndex)
	{
		return itemsRewardMultiplier[itemIndex];
	}

	public bool CanBuy(int price)
	{
		return currency >= price;
	}

	public void UpdateCurrencyUI()
	{
		currencyLabel.text = currency.ToString();
	}

	public void SaveCurrency()
	{
		PlayerPrefs.SetInt("shopcurrency", currency);
	}




    // Update is called once per frame
    void Update()
    {
		// Captured into a local so the callback refers to this object.
		var mgo = this.gameObject;
		gmTerminator.gm.gmst_keydownX(() => {

			gmTerminator.gm.gmst_showNowSencen();
			gmTerminator.gm.gmst_getGameObjectScript(mgo);


			return;
		});
	}
	/// <summary>
	/// Results arrive as string codes; the first five each add a fixed amount of coins, "151"
	/// completes a time-based reward and "152" unlocks the current lock item.
	/// </summary>
	public void javaToU3d_back(string str)
	{
		Debug.Log("RewardedVideoController==javaToU3d_back==" + str);
		if (str == "0")
		{
            AddCurrency(2000);
		}
		if (str == "1")
		{
            AddCurrency(4000);
        }
		if (str == "2")
		{
            AddCurrency(8500);
        }
		if (str == "90")
		{
            AddCurrency(8000);
        }

		if (str == "91")
		{
            AddCurrency(50000);
        }

		if (str == "151")
		{
            if (currentTimeBasedItem != null)
            {
                currentTimeBasedItem.OnVideoShown();
            }
            CloseRewardDialog();
            this.PlaySuccess();
		}
		if (str == "152")
		{
			this.ClearTimeBasedItem();
			this.currentLockItem.Unlock();
			CloseSimpleLockDialog();
		}

	}                    


	 public void jscj(string msg)
	 {
		// Marks the two keys as 1 and creates "gkjs", which is what isCJOK checks.
		PlayerPrefs.SetInt("lockitem_" + 12, 1);
		PlayerPrefs.SetInt("lockitem_" + 13, 1);
		PlayerPrefs.SetInt("gkjs", 0);
		PlayerPrefs.Save();
		Debug.Log("关卡解锁");
		UpdateCurrencyUI();
	}

	public void jspf(string msg)
	{
		PlayerPrefs.SetInt("lockitem_" + 4, 1);
		PlayerPrefs.SetInt("lockitem_" + 5, 1);
		PlayerPrefs.SetInt("lockitem_" + 6, 1);
		PlayerPrefs.SetInt("lockitem_" + 7, 1);
		PlayerPrefs.SetInt("lockitem_" + 8, 1);
		PlayerPrefs.SetInt("lockitem_" + 9, 1);
		PlayerPrefs.SetInt("pfjs", 0);
		PlayerPrefs.Save();
		UpdateCurrencyUI();
		Debug.Log("皮肤解锁");
	}



	public void jsall(string msg)
	{

		PlayerPrefs.SetInt("lockitem_" + 12, 1);
		PlayerPrefs.SetInt("lockitem_" + 13, 1);
		PlayerPrefs.SetInt("lockitem_" + 4, 1);
		PlayerPrefs.SetInt("lockitem_" + 5, 1);
		PlayerPrefs.SetInt("lockitem_" + 6, 1);
		PlayerPrefs.SetInt("lockitem_" + 7, 1);
		PlayerPrefs.SetInt("lockitem_" + 8, 1);
		PlayerPrefs.SetInt("lockitem_" + 9, 1);
		PlayerPrefs.SetInt("pfjs", 0);
		PlayerPrefs.SetInt("gkjs", 0);
		PlayerPrefs.SetInt("jsall", 0);
		PlayerPrefs.Save();
		UpdateCurrencyUI();
		Debug.Log("解锁所有");
	}

	/// <summary>
	/// Presence of "gkjs" is enough, whatever its value; otherwise both keys must equal 1.
	/// </summary>
	public bool isCJOK()
    {
		if (PlayerPrefs.HasKey("gkjs"))
			return true;
		if (1 == PlayerPrefs.GetInt("lockitem_" + 12, 0) && 1 == PlayerPrefs.GetInt("lockitem_" + 13, 0))
			return true;

		return false;
    }

	/// <summary>
	/// Presence of "pfjs" is enough; otherwise all six keys from 4 to 9 must equal 1.
	/// </summary>
	public bool isPFOK()
    {
		if (PlayerPrefs.HasKey("pfjs"))
			return true;
		if (1 == PlayerPrefs.GetInt("lockitem_" + 4, 0) && 1 == PlayerPrefs.GetInt("lockitem_" + 5, 0) && 1 == PlayerPrefs.GetInt("lockitem_" + 6, 0) && 1 == PlayerPrefs.GetInt("lockitem_" + 7, 0) && 1 == PlayerPrefs.GetInt("lockitem_" + 8, 0) && 1 == PlayerPrefs.GetInt("lockitem_" + 9, 0))
			return true;
		return false;
	}

}
[Serializable]
public class ListOfList
{
	public bool useCustomPrices;

	public List<ListItem> listItems = new List<ListItem>();
}
[Serializable]
public class ListItem
{
	public LockItem lockItem;

	public float multiplier;

	public int price;

	public bool useMultiplier = true;
}
