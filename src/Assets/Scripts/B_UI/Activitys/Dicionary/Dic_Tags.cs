/*
 * Animated tag label with an inactive and an active look. State index 0 or 1 picks entries from
 * both colour arrays, so each needs at least two, and the active tag is drawn at 1.3 times scale.
 * Tags slide in from x = -180 to -40 after a random delay, and RefreshTag slides a tag out,
 * restyles it for a new head and slides it back.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class Dic_Tags : MonoBehaviour
{
	[SerializeField]
	protected RectTransform _rectTag;
	[SerializeField]
	protected Text _textHead;
	[SerializeField]
	protected Image _imageTag;
	[SerializeField]
	protected Color[] _colorTag;
	[SerializeField]
	protected Color[] _colorText;
	private bool _isActive;
	public void InitTag(string head, bool isActive, float moveInTime)
	{
		this._isActive = isActive;
		int stateIndex = this._isActive ? 1 : 0;
		base.transform.localScale = Vector3.one * (1f + 0.3f * stateIndex);
		this._textHead.text = head;
		this._textHead.color = this._colorText[stateIndex];
		this._imageTag.color = this._colorTag[stateIndex];
		this._rectTag.anchoredPosition = new Vector2(-180f, this._rectTag.anchoredPosition.y);
		// The delay is random in [0.6, 1] times moveInTime, so with moveInTime 1 the tags arrive
		// staggered between 0.6 and 1 s.
		Common_Expand.delayCall(this, delegate
		{
			this.MoveIn();
		}, UnityEngine.Random.Range(0.6f * moveInTime, moveInTime));
	}
	private void MoveIn()
	{
		this._rectTag.DOAnchorPosX(-40f, 0.3f, false).SetEase(Ease.OutSine);
	}
	public void RefreshTag(string head, float moveInTime)
	{
		Common_Expand.delayCall(this, delegate
		{
			base.gameObject.SetActive(true);
			this._rectTag.DOAnchorPosX(-180f, 0.3f, false).SetEase(Ease.InSine).OnComplete(delegate
			{
				// A head equal to GameData.Dic_HeadNull hides the tag after it slides out instead
				// of bringing it back.
				if (head == GameData.Dic_HeadNull)
				{
					base.gameObject.SetActive(false);
				}
				else
				{
					if (head == GameData.Dic_CurrentTagHead)
					{
						this._isActive = true;
					}
					else
					{
						this._isActive = false;
					}
					int stateIndex = this._isActive ? 1 : 0;
					base.transform.localScale = Vector3.one * (1f + 0.3f * stateIndex);
					this._textHead.text = head;
					this._textHead.color = this._colorText[stateIndex];
					this._imageTag.color = this._colorTag[stateIndex];
					this.MoveIn();
				}
			});
		}, UnityEngine.Random.Range(0f, 0.3f * moveInTime));
	}
	public void changeState(bool isActive)
	{
		// Tweens scale and colours over 0.5 s only when the state actually changes.
		if (isActive != this._isActive)
		{
			this._isActive = isActive;
			int stateIndex = this._isActive ? 1 : 0;
			base.transform.DOScale(Vector3.one * (1f + 0.3f * stateIndex), 0.5f).SetEase(Ease.InOutBack);
			this._textHead.DOColor(this._colorText[stateIndex], 0.5f);
			this._imageTag.DOColor(this._colorTag[stateIndex], 0.5f);
		}
	}
}
