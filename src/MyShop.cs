/*
 * Runs an in-game shop and popup layer that passes purchases, video ads and interstitials to the
 * Android activity and credits coins saved in PlayerPrefs. Awake keeps one instance in Ins, and
 * Init wires every button, builds the gift list and registers a PayListener with the activity.
 * Each panel (shop, gifts, pause, reward dialogs) shows the shared black overlay and calls
 * setNGUI(false) while open, then setNGUI(true) when closed. Purchase and video results come back
 * through PayListener, which calls buyComplete and addCurrency on Ins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/**
 * 全局单例
 * 提供游戏从调用介绍(支付)以及广告接口
 * 商品ID:
 * 1--2000,2--4000,3--8500
 */
public class MyShop : MonoBehaviour
{
	/// <summary>
	/// Member values line up with buy ids and gifts indexes: GOLD1 is 1, GIFT_NEW is 4 and
	/// GIFT_NEW_2 is 8.
	/// </summary>
	public enum GIFTS
	{
		UNKNOW,GOLD1,GOLD2,GOLD3,GIFT_NEW,GIFT_MOUSE,GIFT_LEVEL,GIFT_ALL,GIFT_NEW_2
	}
	private Text coin;
	private Button exit;
	
	private Button buy1;
	private Button buy2;
	private Button buy3;

	private GameObject gift1;
	private GameObject gift2;
	private GameObject gift3;
	private GameObject gift4;

	private GameObject black;
	/// <summary>
	/// The single live instance, set in Awake; PayListener reaches the shop through it.
	/// </summary>
	public static MyShop Ins;

	private List<GameObject> gifts;

	/// <summary>
	/// Invoked by buyItem with the item id right after the native payment call, before any
	/// PayListener result arrives.
	/// </summary>
	public Action<int> buyAction;

	public static bool USE = true;
	/// <summary>
	/// 屏蔽原有ngui
	/// </summary>
	private LayerMask prevMask;
	/// <summary>
	/// Remembers the NGUI event camera that setNGUI(false) disabled, so that setNGUI(true)
	/// re-enables that same camera.
	/// </summary>
	private UICamera prevCamera;

	private void Awake()
	{
		// A second copy removes only its own component and skips Init, so the buttons are wired
		// once.
		if(Ins != null)
		{
			Destroy(this);
			return;
		}
		Ins = this;

		Init();
	}
    /// <summary>
    /// The current Unity Android activity; every payment, ad, toast and exit request is a Call on
    /// it.
    /// </summary>
    private AndroidJavaObject jo;
    /// <summary>
    /// True between enterShop and exitShop; while it is set, buyComplete leaves the UI alone.
    /// </summary>
    private bool inShop;

	void Init()
	{
		// Shop controls are found under this object, while the popups below are found under the
		// parent, so both hierarchies must contain these exact names.
		this.coin = gameObject.transform.Find("Coin/Text").GetComponent<Text>();
		this.exit = gameObject.transform.Find("Button").GetComponent<Button>();
		exit.onClick.AddListener(exitShop);
		
		this.buy1 = gameObject.transform.Find("Item1/Buy").GetComponent<Button>();
		this.buy2 = gameObject.transform.Find("Item2/Buy").GetComponent<Button>();
		this.buy3 = gameObject.transform.Find("Item3/Buy").GetComponent<Button>();
		this.buy1.onClick.AddListener(()=>{
			buyItem(1);
		});
		this.buy2.onClick.AddListener(()=>{
			buyItem(2);
		});
		this.buy3.onClick.AddListener(()=>{
			buyItem(3);
		});
		
		Transform parent = transform.parent;

        // The pause and reward handlers capture black and payListener, which are assigned later in
        // Init; this works because clicks can only happen after Init finishes.
        initPause(parent);
        initGift(parent);

        this.haveBuy = parent.Find("HaveBuy").gameObject;
		haveBuy.GetComponentInChildren<Button>().onClick.AddListener(() =>{
			HideBuy();
		});

		this.gift1 = parent.Find("Gift1").gameObject;
		this.gift2 = parent.Find("Gift2").gameObject;
		this.gift3 = parent.Find("Gift3").gameObject;
		this.gift4 = parent.Find("Gift4").gameObject;
		this.gift5 = parent.Find("Gift5").gameObject;

		// Gift buttons send ids 4 to 8, matching their slots in gifts and the cases in
		// PayListener.onSuccess.
		gift1.transform.Find("Buy").GetComponent<Button>().onClick.AddListener(() =>
		{
			buyItem(4);
		});
		gift2.transform.Find("Buy").GetComponent<Button>().onClick.AddListener(() =>
		{
			buyItem(5);
		});
		gift3.transform.Find("Buy").GetComponent<Button>().onClick.AddListener(() =>
		{
			buyItem(6);
		});
		gift4.transform.Find("Buy").GetComponent<Button>().onClick.AddListener(() =>
		{
			buyItem(7);
		});
		gift5.transform.Find("Buy").GetComponent<Button>().onClick.AddListener(() =>
		{
			buyItem(8);
		});

		// Four null slots pad the list so that a buy id is its own index: gifts[4] is gift1 and
		// gifts[8] is gift5.
		this.gifts = new List<GameObject>();
		gifts.Add(null);
		gifts.Add(null);
		gifts.Add(null);
		gifts.Add(null);
		gifts.Add(gift1);
		gifts.Add(gift2);
		gifts.Add(gift3);
		gifts.Add(gift4);
		gifts.Add(gift5);
		
		foreach ( GameObject gift in gifts )
		{
			if(gift != null)
			{
                // Closing any gift goes through buyComplete, the same path a finished payment
                // takes.
                gift.transform.Find("Close").GetComponent<Button>().onClick.AddListener(() =>
                {
                    buyComplete();
                });
			}
		}
		this.black = parent.Find("Black").gameObject;
		
		//回调
		this.payListener = new PayListener();
		//获取安卓对象
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		//获得Activity
		jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// Registers the proxy so the activity can report back through onSuccess, onFailed,
		// onCancel and onVideoComplete.
		jo.Call("setPayListener", payListener);

    }
	void Start()
	{
	}

	/// <summary>
	/// 进入商店
	/// </summary>
	public void enterShop(string coin)
	{
		setNGUI(false);
		// Any open gift and the overlay are hidden first so the shop shows alone; the coin text is
		// displayed as passed in, not read from PlayerPrefs.
		hideAllGift();
		gameObject.SetActive(true);
        setCoin(coin);
        inShop = true;
    }
	/// <summary>
	/// 显示礼包
	/// </summary>
	/// <param name="id"></param>
	public void showGift(int id)
	{
		
		setNGUI(false);
		black.SetActive(true);
		// id is used directly as a list index and must be 4 to 8, because the lower slots hold
		// null.
		gifts[id].SetActive(true);
	}

	public void hideAllGift()
	{
		foreach (GameObject gift in gifts)
		{
			if(gift != null) gift.SetActive(false);
		}
		black.SetActive(false);
	}
	private void exitShop()
	{
		gameObject.SetActive(false);
        inShop = false;
        setNGUI(true);
	}
	

    private bool firstNew = true;
  
	private void buyItem(int i)
	{
        // The payment outcome arrives later through PayListener; buyAction fires whatever that
        // outcome turns out to be.
        jo.Call("payForItem", i);
		//测试购买回调
		if (buyAction != null)
		{
			buyAction(i);
		}
	}
	
	public void showToast(String str)
	{
		jo.Call("showToast", str);
	}

	public void setCoin(string coin)
	{
		this.coin.text = coin;
	}

	/// <summary>
	/// false 允许用户操作按扭界面, true 禁止使用按扭操作
	/// </summary>
	/// <param name="enable"></param>
	private void setNGUI(bool enable)
	{
		// On Android only UIRoot.layer is toggled, and it is made active when enable is false; the
		// camera path below runs on other platforms.
		if ( Application.platform == RuntimePlatform.Android)
		{
			Debug.Log("set ngui "+enable);

			if ( UIRoot.layer != null ) 
			{
				UIRoot.layer.SetActive(!enable);
			}

			return;
		}

		if ( enable ) 
		{
			if (prevCamera != null) 
			{
				showToast("恢复 ngui");
				prevCamera.enabled = true;
			}
		}
		else
		{
			// UICamera.eventHandler is NGUI's current event camera; disabling it stops NGUI's
			// input handling until setNGUI(true) restores it.
			var camera = UICamera.eventHandler;
			if ( camera != null ) 
			{
				prevCamera = camera;
				showToast("找到ui,禁用");
				camera.enabled = false;
			}
			else
			{
				showToast("未找到ui");
			}
		}
	}
	
	public void buyComplete() {
		
		// While the shop is open it stays as it is; otherwise a finished or closed gift restores
		// NGUI input and hides every gift and the overlay.
		if (!inShop) {
			setNGUI(true);
			hideAllGift();
		}
		
		
		
	}
	
	//显示首充礼包
	public void showNEWGift()
	{
		// Returns early once the first-charge pack is bought (onSuccess sets buyNew for ids 4 and
		// 8), or when isBlack() is false.
		if(PlayerPrefs.HasKey("buyNew") ) return;
		if ( !Ins.isBlack() ) return;

		// The first call in a session shows gift id 4; later calls show GIFT_NEW_2, whose
		// GetHashCode is its enum value 8, which is gift5.
		if ( firstNew ) 
        {
			firstNew = false;
			showGift(4);
		} 
        else 
        {
			showGift(MyShop.GIFTS.GIFT_NEW_2.GetHashCode());
		}
		
	}
	

	GameObject gift5;

	GameObject haveBuy;
	public void ShowBuy()
	{
		setNGUI(false);
		black.SetActive(true);
		haveBuy.SetActive(true);
	}

	public void HideBuy()
	{
		setNGUI(true);
		black.SetActive(false);
		haveBuy.SetActive(false);
	}

	public bool isBlack()
	{
		return jo.Call<bool>("isBlack");
	}

	public void showVideo()
	{
		jo.Call("showVideoAd");
	}
	/// <summary>
	/// 暂停菜单
	/// </summary>
	public Action pauseMenu, pauseContinue;
	GameObject pauseObj;
	void initPause(Transform parent)
	{
		Transform pause = parent.Find("Pause");
		pause.Find("Menu").GetComponent<Button>().onClick.AddListener(() =>
		{
			// Pausing set timeScale to 0, so both buttons restore it to 1 before closing the panel
			// and running the callback.
			Time.timeScale = 1;
			pauseObj.SetActive(false);
			black.SetActive(false);
			setNGUI(true);
			if(pauseMenu != null) pauseMenu();
		});
		pause.Find("Continue").GetComponent<Button>().onClick.AddListener(() =>
		{
			Time.timeScale = 1;
			pauseObj.SetActive(false);
			black.SetActive(false);
			setNGUI(true);
			if(pauseContinue != null) pauseContinue();
		});

		pauseObj = pause.gameObject;
	}

	public void ShowPause()
	{
		// The interstitial is requested before the pause panel opens and time stops.
		showInsertAds();
		setNGUI(false);
		Time.timeScale = 0;
		pauseObj.SetActive(true);
		black.SetActive(true);
	}

	public void showInsertAds()
	{
		if (isBlack()) return;
 
		jo.Call("showInsertAds");
	}
	GameObject firstReward;
	Toggle firstToggle;
	GameObject GameoverReward;
	void initGift(Transform parent)
	{
		Transform first = parent.Find("First");
		firstToggle = first.Find("Toggle").GetComponent<Toggle>();
		first.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
		{
			black.SetActive(false);
			firstReward.SetActive(false);
            setNGUI(true);
			// With the toggle on, 100 coins are given now and 200 more if the video reports a
			// reward, 300 in total; otherwise only 100 are given.
			if ( firstToggle.isOn )
			{
				Debug.Log("3倍奖励");
				addCurrency(100);
				// Assigning replaces any earlier videoReward handler, so only the most recent
				// dialog's reward is paid.
				payListener.videoReward = (reward) => 
				{
					if (reward) addCurrency(200);
				};
				showVideo();
			}
			else
			{
				Debug.Log("发放奖励");
				addCurrency(100);
			}
		});
		firstReward = first.gameObject;

		Transform over = parent.Find("Over");
		over.Find("Continue").GetComponent<Button>().onClick.AddListener(() =>
		{
			black.SetActive(false);
			GameoverReward.SetActive(false);
            setNGUI(true);
			payListener.videoReward = (reward) =>
			{
				// lastCoin is read when the video finishes, not when Continue is clicked.
				if (reward) addCurrency(lastCoin);
			};
			showVideo();
			Debug.Log("视频");
		});
		over.Find("Exit").GetComponent<Button>().onClick.AddListener(() =>
		{
			black.SetActive(false);
			GameoverReward.SetActive(false);
            setNGUI(true);
        });
		GameoverReward = over.gameObject;
	}

	public int lastCoin;

	public void addCurrency(int num)
	{
		// Example: a saved 300 plus num 100 is stored and shown as 400; a missing key counts as 0.
		PlayerPrefs.SetInt("shopcurrency",PlayerPrefs.GetInt("shopcurrency",0)+num);
		setCoin(""+PlayerPrefs.GetInt("shopcurrency",0));
		PlayerPrefs.Save();
		// The lock items' controller keeps the same saved total.
		if (RewardedVideoController.Instance)
		{
			RewardedVideoController.Instance.currency = PlayerPrefs.GetInt("shopcurrency",0);
			RewardedVideoController.Instance.UpdateCurrencyUI();
		}
	}

	public void ShowFirstReward()
	{
		// The first-reward and game-over panels open only when isBlack() is true, the opposite of
		// the condition in showInsertAds.
		if ( !isBlack() )return;
		
		setNGUI(false);
		black.SetActive(true);
		firstReward.SetActive(true);
		// The triple-reward option is preselected each time the panel opens.
		firstToggle.isOn = true;
	}

	public void ShowGameoverReward()
	{
		if (!isBlack())return;
		
		black.SetActive(true);
		GameoverReward.SetActive(true);
		jo.Call("onGameComplete");
		setNGUI(false);
	}

	void setNguiCameras(bool enabled)
	{
		// Disabling tags each camera it turns off with disabledByMe, so enabling restores only
		// those cameras and removes the tag, leaving cameras that were already off untouched.
		for (int i = 0; i < UICamera.list.size; i++)
		{
			UICamera cam = UICamera.list.buffer[i];
			if (enabled)
			{
				//当前相机不为null, 又是被我关掉的,则打开
				if (cam != null)
				{
					disabledByMe script = cam.gameObject.GetComponent<disabledByMe>();
					if (script != null) {
						cam.enabled = true;
						Destroy(script);
					}
				}
			}
			else
			{
				//当前相机不为null,且打开,关掉它
				if (cam != null && cam.enabled)
				{
					cam.enabled = false;
					cam.gameObject.AddComponent<disabledByMe>();
				}
			}
		}
	}
	
	/// <summary>
	/// An empty marker component; its presence is its only state.
	/// </summary>
	class disabledByMe : MonoBehaviour
	{
		
	}

	public PayListener payListener;
	/// <summary>
	/// A proxy for the named Java IPayListener interface; the activity calls these methods by name.
	/// </summary>
	public class PayListener : AndroidJavaProxy
	{
		public Action<bool> videoReward;
		public PayListener() : base("com.chili.u564p4.IPayListener") {}
		
		void addCurrency(int num)
		{
			Ins.addCurrency(num);
		}
		
		public void onSuccess(int id)
		{
			// buyComplete runs for every id before the reward is applied.
			Ins.buyComplete();
			switch ( id ) 
			{
			// Ids 1 to 3 are coin packs; 4 and 8 also set buyNew so showNEWGift stops offering
			// them; 5 to 7 pass to RewardedVideoController; any other id gives nothing.
			case 1:
				addCurrency(2000);
				break;
			case 2:
				addCurrency(4000);
				break;
			case 3:
				addCurrency(8500);
				break;
			case 4:
				addCurrency(8000);
				PlayerPrefs.SetInt("buyNew", 1);
				PlayerPrefs.Save();
				break;
			case 5:
				RewardedVideoController.Instance.jspf("");
				break;
			case 6:
				RewardedVideoController.Instance.jscj("");
				break;
			case 7:
				RewardedVideoController.Instance.jsall("");
				break;
			case 8:
				addCurrency(50000);
				PlayerPrefs.SetInt("buyNew", 1);
				PlayerPrefs.Save();
				break;
			}
		}
		
		public void onFailed(int id)
		{
			Ins.buyComplete();
		}
		
		public void onCancel()
		{
			Ins.buyComplete();
		}

		public void onVideoComplete(bool reward)
		{
			if ( videoReward != null ) 
			{
				// Forwards the result to whichever handler was assigned last; the handler is not
				// cleared afterwards.
				videoReward(reward);
			}
		}
	}

	public void ExitGame()
	{
		jo.Call("exitFromUnity");
	}
}
