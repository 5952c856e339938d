/*
 * Dictionary gift button: a finger hint loops on it only for the first gift. Clicking spawns the
 * gift-opening reward prefab, clears the first-gift flag and shrinks the button away before
 * destroying it.
 */
using System;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
public class Dic_GiftOpen : MonoBehaviour
{
	[SerializeField]
	private GameObject Prefab_openGift;
	[SerializeField]
	private SkeletonAnimation _finger;
	private void Start()
	{
		// The hint is hidden once the first gift is gone, or when Common_Expand.isTimeLock returns
		// true for this key.
		if (!GameData.Dic_IsFirstGift || Common_Expand.isTimeLock("Dic_IsFirstGift", 0.5f))
		{
			this._finger.gameObject.SetActive(false);
		}
		else
		{
			this._finger.state.AddAnimation(0, "dj", true, 0f);
		}
	}
	public void OnClick()
	{
		this._finger.state.SetAnimation(0, "tc", false);
		GameObject openGift = UnityEngine.Object.Instantiate<GameObject>(this.Prefab_openGift, Vector2.zero, Quaternion.identity);
		openGift.GetComponent<SpineRewardManager>().initReward(SpinReward.Gold_Dic, true);
		if (GameData.Dic_IsFirstGift)
		{
			GameData.Dic_IsFirstGift = false;
		}
		base.transform.DOScale(0f, 0.5f).OnComplete(delegate
		{
			UnityEngine.Object.Destroy(base.gameObject);
		});
	}
}
