/*
 * Runs the once-a-day reward panel as a lazily created singleton canvas. Each time it is enabled,
 * it picks the reward for the current day of a seven-day cycle from GameInitConfig, lays out the
 * claim and ads buttons and reveals them one by one in random order. Claiming records today's date
 * and advances GameData.runningDays. It then flies five coin sprites to the coin box (ten when
 * gold is doubled), each adding a fifth of the reward when it lands. The ads path waits for either
 * the video callback or a timed fallback, and isLock stays set until the last coin lands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class DailyReward : MonoBehaviour
{
	/// <summary>
	/// Shared by Instance, AsyPreLoad and Awake; whichever assigns it first keeps it, and later
	/// instances do not replace it.
	/// </summary>
	private static DailyReward _instance;
	public GameObject CloseButton;
	public GameObject ClaimButton;
	public Text CoinText;
	public Image CoinImage;
	public GameObject AdsButton;
	public Text adsBttMulTxt;
	/// <summary>
	/// Set by a claim or close click and cleared only by OnEnable or when the last flying coin
	/// finishes, so repeated clicks in between do nothing.
	/// </summary>
	private bool isLock;
	private GameObject scaler;
	/// <summary>
	/// Buttons still waiting to be revealed; RefreshData appends to it and RandomShowButton empties
	/// it.
	/// </summary>
	private List<GameObject> buttons = new List<GameObject>();
	public DailyDayBtt[] dayBtts = new DailyDayBtt[7];
	/// <summary>
	/// Reward amount and ads multiplier for the current day, overwritten by RefreshData from the
	/// config.
	/// </summary>
	private int CoinNum = 20;
	private int adsMul = 2;
	/// <summary>
	/// Coins currently in flight; when it returns to zero the panel unlocks.
	/// </summary>
	private int flyCount;
	public static DailyReward Instance
	{
		get
		{
			if (DailyReward._instance == null)
			{
				DailyReward._instance = UnityEngine.Object.FindObjectOfType<DailyReward>();
				if (DailyReward._instance == null)
				{
					// Not in the scene: create one from the prefab and keep it hidden until shown.
					DailyReward._instance = UnityEngine.Object.Instantiate<DailyReward>(ResourceManager.LoadMono<DailyReward>("Prefab/Canvas", "DailyRewardCanvas"));
					DailyReward._instance.gameObject.SetActive(false);
				}
			}
			return DailyReward._instance;
		}
	}
	public static IEnumerator AsyPreLoad()
	{
		if (DailyReward._instance == null)
		{
			bool wait = true;
			string path = "Prefab/Canvas/DailyRewardCanvas";
			// Loads the same prefab asynchronously; the callback checks again so an instance set
			// in the meantime is kept.
			AsynResourceLoader.Instance.Load<DailyReward>(path, delegate(DailyReward obj)
			{
				if (DailyReward._instance == null)
				{
					DailyReward._instance = UnityEngine.Object.Instantiate<DailyReward>(obj);
					DailyReward._instance.gameObject.SetActive(false);
				}
				wait = false;
			});
			// Yields one frame at a time until the load callback has run, so callers can yield on
			// this coroutine.
			while (wait)
			{
				yield return null;
			}
		}
		yield break;
	}
	private void Awake()
	{
		// Only the first instance registers itself and gets its canvas camera set; Initialize is
		// skipped for any other.
		if (DailyReward._instance == null)
		{
			DailyReward._instance = this;
			this.Initialize();
		}
	}
	public GameObject Scaler
	{
		get
		{
			if (this.scaler == null)
			{
				this.scaler = base.transform.Find("Scaler").gameObject;
			}
			return this.scaler;
		}
	}
	private void Initialize()
	{
		base.GetComponent<Canvas>().worldCamera = Camera.main;
		this.InitData();
	}
	private void InitData()
	{
	}
	private void Start()
	{
	}
	private void OnEnable()
	{
		// Re-enabling the panel clears the click lock and rebuilds its state.
		this.isLock = false;
		this.RefreshData();
	}
	public void RefreshData()
	{
		this.CloseButton.SetActive(false);
		this.ClaimButton.SetActive(false);
		this.buttons.Add(this.CloseButton);
		this.buttons.Add(this.ClaimButton);
		// With a video available and the double-ads state Open or Lag, the claim button moves left
		// to x = -135 and the ads button joins the reveal list; otherwise the claim button is
		// centred and the ads button stays hidden.
		if (SDKManager.GetInstance().HasVideo())
		{
			if (SDKInfo.Inst._doubleAdsState == DoubleAdsState.Open || SDKInfo.Inst._doubleAdsState == DoubleAdsState.Lag)
			{
				this.ClaimButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-135f, -459f);
				this.AdsButton.SetActive(false);
				this.buttons.Add(this.AdsButton);
			}
			else
			{
				this.ClaimButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -459f);
				this.AdsButton.SetActive(false);
			}
		}
		else
		{
			this.ClaimButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -459f);
			this.AdsButton.SetActive(false);
		}
		base.StartCoroutine(this.RandomShowButton());
		// The reward cycles every seven days: runningDays 9 gives index 2, selecting
		// dailyRewards[2] and the coin sprite of dayBtts[2].
		int dayIndex = MonoSingleton<GameData>.Instance.runningDays % 7;
		PlayerPrefs.SetInt("runningDays", MonoSingleton<GameData>.Instance.runningDays);
		DailyRewardDomain dailyRewardDomain = GameInitConfig.Instance.dailyRewards[dayIndex];
		this.CoinNum = dailyRewardDomain.gold;
		this.adsMul = dailyRewardDomain.adsMul;
		this.CoinText.text = "+" + this.CoinNum;
		this.CoinImage.sprite = this.dayBtts[dayIndex].coinImage.sprite;
		this.CoinImage.SetNativeSize();
		this.adsBttMulTxt.text = "x" + dailyRewardDomain.adsMul;
	}
	private void Update()
	{
		// Escape acts as a claim without ads, but only while UI input is enabled.
		if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput)
		{
			this.CloseButtonClick(false);
		}
	}
	private IEnumerator RandomShowButton()
	{
		int i = 0;
		// i never changes, so the loop runs until the list is empty: each pass activates a random
		// remaining button, waits 0.1 s and removes it, so every listed button appears once in
		// random order.
		while (i < this.buttons.Count)
		{
			int index = UnityEngine.Random.Range(0, this.buttons.Count);
			this.buttons[index].SetActive(true);
			yield return new WaitForSeconds(0.1f);
			this.buttons.RemoveAt(index);
		}
		yield break;
	}
	public void CloseButtonClick(bool isAds = false)
	{
		if (!this.isLock)
		{
			this.isLock = true;
			MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
			if (isAds)
			{
				// Cleared so that AdsCallBack acts on only the first of the two calls below.
				GameData.isAdsCalled = false;
				SDKManager.GetInstance().ShowAds_Video(delegate()
				{
					this.AdsCallBack(true);
				});
				// If the video callback has not come after AdsFailRewardDelayTime seconds, this
				// grants the base reward instead.
				Common_Expand.delayCall(this, delegate()
				{
					Debug.Log("广告没有正常播放，补发普通奖励！");
					this.AdsCallBack(false);
				}, SDKInfo.Inst._AdsInfos.AdsFailRewardDelayTime);
			}
			else
			{
				base.StartCoroutine(this.CloseWindows(isAds));
			}
			// The date and running-day count are stored right away, before the reward or the ad
			// completes.
			PlayerPrefs.SetInt("year", DateTime.Today.Year);
			PlayerPrefs.SetInt("month", DateTime.Today.Month);
			PlayerPrefs.SetInt("day", DateTime.Today.Day);
			MonoSingleton<GameData>.Instance.year = DateTime.Today.Year;
			MonoSingleton<GameData>.Instance.month = DateTime.Today.Month;
			MonoSingleton<GameData>.Instance.day = DateTime.Today.Day;
			MonoSingleton<GameData>.Instance.runningDays++;
			PlayerPrefs.SetInt("runningDays", MonoSingleton<GameData>.Instance.runningDays);
			StartUIManager.Instance.isDaily = true;
		}
	}
	private void AdsCallBack(bool isAds)
	{
		if (!GameData.isAdsCalled)
		{
			GameData.isAdsCalled = true;
			base.StartCoroutine(this.CloseWindows(isAds));
		}
	}
	private IEnumerator CloseWindows(bool isAds = false)
	{
		// Coins are spawned before the panel moves out; CreateCoin takes about 0.5 s (five 0.1 s
		// waits).
		yield return base.StartCoroutine(this.CreateCoin(isAds));
		UIMovement.GetInstance().UI_MyMoveOut(this.Scaler);
		yield break;
	}
	private IEnumerator CreateCoin(bool isAds = false)
	{
		int count = 5;
		for (int i = 0; i < count; i++)
		{
			this.flyGold(0, isAds);
			// With doubled gold a second coin flies on the other path, so ten coins each add a
			// fifth and the total doubles.
			if (GameData.isGoldDouble)
			{
				this.flyGold(1, isAds);
			}
			yield return new WaitForSeconds(0.1f);
		}
		yield break;
	}
	private void flyGold(int index, bool isAds)
	{
		// Counted here and released one second after this coin lands.
		this.flyCount++;
		GameObject coin = UnityEngine.Object.Instantiate<GameObject>((GameObject)ResourceManager.LoadObject("Prefab", "CoinImage"));
		coin.transform.SetParent(this.Scaler.transform.parent);
		coin.transform.position = this.CoinImage.transform.position;
		Vector3 coinBoxButtonPosition = CommonUIManager.Instance.coinBoxBtt.GetCoinBoxButtonPosition();
		Transform fire = PoolMaster.GetInstance().SpawnItem(PoolType.PSFire, coin.transform.position, Quaternion.identity);
		PoolMaster.GetInstance().SetFollowTarget(fire, coin.transform);
		fire.localScale = Vector3.one;
		fire.GetComponent<Renderer>().sortingOrder = 4;
		// Catmull-Rom path from the reward icon through a midpoint to the coin box; index 1 bends
		// through (414, 369) instead of (114, 269).
		Vector3[] waypoint = new Vector3[]
		{
			coin.transform.position,
			new Vector3(114 + index * 300, 269 + index * 100, 0f),
			coinBoxButtonPosition
		};
		coin.transform.DOPath(waypoint, 0.8f, PathType.CatmullRom, PathMode.Full3D, 10, null).OnComplete(delegate
		{
			Common_Expand.delayCall(this, delegate
			{
				this.flyCount--;
				if (this.flyCount == 0)
				{
					this.isLock = false;
					CommonUIManager.Instance.coinBoxBtt.CancelShowToFront();
				}
			}, 1f);
			// Integer division: gold 20 with adsMul 2 gives 8 per coin via the video and 4
			// without, while gold 23 without ads gives 4 per coin, 20 over five coins.
			int gold = ((!isAds) ? this.CoinNum : (this.adsMul * this.CoinNum)) / 5;
			MonoSingleton<GameData>.Instance.AddGold(gold);
			UnityEngine.Object.Destroy(coin);
		});
	}
	public void Show(bool value)
	{
		// Only slides the Scaler child in or out; the panel's active state is left as it is.
		if (value)
		{
			UIMovement.GetInstance().UI_MyMoveIn(this.Scaler);
		}
		else
		{
			UIMovement.GetInstance().UI_MyMoveOut(this.Scaler);
		}
	}
}
