/*
 * Keeps an item's locked or unlocked state in PlayerPrefs under "lockitem_" plus itemIndex, and
 * shows it through the shared RewardedVideoController or a local UI object. Enabling reads the
 * stored flag, and with useGlobalLock it reads it again each time AdMob raises
 * OnRewardedVideoShown. Unlock, reached directly or through Buy, saves the flag and raises the
 * static OnLockItemUnlock event.
 */
using UnityEngine;

public class LockItem : MonoBehaviour {

    public delegate void LockItemUnlock();
    public static event LockItemUnlock OnLockItemUnlock;

    public TypeOfLock typeLock;

    public bool useGlobalLock = true;

    public bool lockOnStart;

    public bool available;
    public int itemIndex;
    public int price = 100;


    public GameObject localLockUI;
    public RewardedVideoController RVC;

    [HideInInspector]
    public bool isInitialized = false;

    private void OnEnable()
    {
        // The first call only sets isInitialized, so the lock state is applied from the second
        // call on, whether by re-enabling or by the ad event.
        InitLockItem();
        if (useGlobalLock)
            AdMob.OnRewardedVideoShown += InitLockItem;
    }

    private void OnDisable()
    {
        // Closes the controller's UI for this lock type and clears its current item.
        RVC.CloseLockUI(typeLock);
        RVC.ClearLockItem();
        if (useGlobalLock)
            AdMob.OnRewardedVideoShown -= InitLockItem;
    }

    public void InitLockItem()
    {

        RVC = RewardedVideoController.Instance;
        Debug.Log("LANDETOR==== "+ itemIndex);
        // A missing key reads as 0, so an item with no saved flag starts unavailable; itemIndex 3
        // reads "lockitem_3".
        available = PlayerPrefs.GetInt("lockitem_" + itemIndex, 0) == 1;
        if (isInitialized)
        {
            if (useGlobalLock)
                RVC.SetLockItem(this);

            // With lockOnStart and a saved 1, nothing changes; without lockOnStart, Unlock also
            // saves 1.
            if (lockOnStart && !available)
                Lock();
            else if (!lockOnStart)
                Unlock();
        }
        else
        {
            isInitialized = true;
        }

    }

    void UpdateLockUI(bool flag)
    {
        if (useGlobalLock)
        {
            if (RVC != null)
                RVC.UpdateLockUI(typeLock, flag);
        }
        else
        {
            if (localLockUI != null)
            {
                // The flag means available, so the local lock overlay is shown only while the item
                // is unavailable.
                localLockUI.SetActive(!flag);
            }
            else
            {
                Debug.LogWarning("Item's local LockUI not found!");
            }
        }

    }

    public void ShowLockDialog()
    {
        if (RVC != null)
        {
            RVC.SetLockItem(this);
            if (typeLock == TypeOfLock.Simple)
            {
                RVC.ShowSimpleLockDialog();
            }
            else if (typeLock == TypeOfLock.Shop)
            {
                RVC.ShowShopLockDialog();
            }
        }

    }

    public void Unlock()
    {
        available = true;
        Debug.Log("==this.itemIndex=="+ itemIndex);
        PlayerPrefs.SetInt("lockitem_" + itemIndex, 1);
        UpdateLockUI(available);
        // Removing a handler that was never added does nothing, so this is harmless when Unlock
        // was not subscribed.
        AdMob.OnRewardedVideoShown -= Unlock;
        if (OnLockItemUnlock != null)
        {
            OnLockItemUnlock();
        }
    }

    public void Lock()
    {
        available = false;
        PlayerPrefs.SetInt("lockitem_" + itemIndex, 0);
        UpdateLockUI(available);
    }

    public virtual void Buy()
    {
        if (RVC.CanBuy(price))
        {
            // Spends by adding the negative price, so a price of 100 passes -100.
            RVC.AddCurrency(-price);
            Unlock();
        }
    }

	void Start () {
        Debug.Log("场景："+ gameObject.name);

    }
    void jscj(string msg)
    {
        PlayerPrefs.SetInt("lockitem_" + 12, 1);
        PlayerPrefs.SetInt("lockitem_" + 13, 1);
        PlayerPrefs.SetInt("gkjs", 0);
        PlayerPrefs.Save();
        Debug.Log("关卡解锁");
        // Re-reads this item's flag from the keys just written, then refreshes the UI.
        available = PlayerPrefs.GetInt("lockitem_" + itemIndex, 0) == 1;
        // Refreshes this item's UI only, whichever keys were written.
        UpdateLockUI(available);
    }
    void jspf(string msg)
    {
        PlayerPrefs.SetInt("lockitem_" + 4, 1);
        PlayerPrefs.SetInt("lockitem_" + 5, 1);
        PlayerPrefs.SetInt("lockitem_" + 6, 1);
        PlayerPrefs.SetInt("lockitem_" + 7, 1);
        PlayerPrefs.SetInt("lockitem_" + 8, 1);
        PlayerPrefs.SetInt("lockitem_" + 9, 1);
        PlayerPrefs.SetInt("pfjs", 0);
        PlayerPrefs.Save();
        Debug.Log("皮肤解锁");
        available = PlayerPrefs.GetInt("lockitem_" + itemIndex, 0) == 1;
        UpdateLockUI(available);
    }
}
