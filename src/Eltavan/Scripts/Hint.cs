/*
 * Handles the hint button: each click plays a sound, then either asks CreateGameLevel for a hint
 * when the player's gold reaches the configured hint cost, or slides in the coin shop. A separate
 * routine pulses both button images up and back down.
 */
using UnityEngine;
using DG.Tweening;
using Assets.Scripts.ADS;
using Assets.Scripts.Game;

public class Hint : MonoBehaviour 
{
	public GameObject HintButtonBackGround;
	public GameObject HintButton;
	private float scale = 1.0f;
	private float endScale = 1.05f;
	private float duration = 0.5f;

	public void OnHintButtonClick()
	{	
		MonoSingleton<LevelSounds>.Instance.PlayAudio ("btn_click");	
		int Gold = MonoSingleton<GameData> .Instance.GetGoldValue ();
		// Equal gold is enough: with a hintCost of 10, a balance of exactly 10 takes the hint
		// branch.
		if (Gold >= GameInitConfig.Instance.hintCost)
		{	
			MonoSingleton<LevelSounds>.Instance.PlayAudio ("hint");
			CreateGameLevel.Instance.CreateHintWordIndex ();	
		}
		else
		{
			UIMovement.GetInstance ().UI_MyMoveIn (CoinShop.Instance.Scaler);
			Aux_BtnAni.grpIn("CoinButton");
		}
    }

    private void OnHintAnimation()
	{
		HintButtonBackGround.transform.DOScale(endScale, duration);
		HintButton.transform.DOScale(endScale, duration);

		float timer = 0.0f;
		// Tweening a throwaway timer from 0 to 1 over duration only acts as a delay; its
		// OnComplete starts the scale-back once the grow tween has had time to finish.
		DOTween.To(() => timer, x => timer = x, 1f, duration).OnComplete(() =>
		{
			HintButtonBackGround.transform.DOScale(scale, duration);
		});

		DOTween.To(() => timer, x => timer = x, 1f, duration).OnComplete(() =>
		{
			HintButton.transform.DOScale(scale, duration);
		});
	}
}
