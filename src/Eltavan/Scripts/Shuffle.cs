/*
 * Lays the current level's letter tiles on a circle around selectWord, tilts each one randomly,
 * and reshuffles their slots on request. OnEnable sizes the arrays from WordsCount, fills the
 * angle and slot tables, takes the tiles from CreateGameLevel and places them instantly. A shuffle
 * click gathers the tiles at the centre, permutes the slot table and, after delayTimer, tweens
 * them out to their new slots. OnDisable destroys the tiles so the next enable builds a fresh set.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System;

public class Shuffle : MonoSingleton<Shuffle> 
{
	private int anglesCount = 5;
	private GameObject[] Words;
	private Vector3[] selectedWordsPosition;
	private Vector3[] rotateAngles;
	public GameObject ShuffleImage;
	public GameObject ShuffleButton;
	public GameObject selectWord;
    public float radius = 100;
    public float delayTimer = 0.5f;
	private float scale = 1.0f;
	private float endScale = 1.05f;
	private float duration = 0.5f;

    /// <summary>
    /// Read live from CreateGameLevel, but the arrays are sized once in OnEnable, so the count must
    /// not change while the component is enabled.
    /// </summary>
    [HideInInspector]
	public int WordsCount
	{
		get
		{
			return CreateGameLevel.Instance.GetWordLength();
		}
    }

	protected override void Initialize()
    {

	}

	public void OnEnable()
	{
		selectedWordsPosition = new Vector3[WordsCount];
		Words = new GameObject[WordsCount];
		rotateAngles = new Vector3[anglesCount];

		InitRotateAngles();
		InitSelectedWordsPosition(radius, WordsCount);
		InitWords();

		WordsRotate();
		WordsMoveToPosition();
	}

    public void OnDisable()
    {
        foreach (var item in selectWord.GetComponentsInChildren<Picture>())
        {
            Destroy(item.gameObject);
        }
    }

    /// <summary>
    /// True when every tile lies within 0.1 world units of selectWord, meaning the gather tween has
    /// finished; an empty array also gives true.
    /// </summary>
    public bool CheckCenterPosition()
	{
        bool isCenter = true;

        foreach (var item in Words)
        {
            if ((item.transform.position - selectWord.transform.position).magnitude > 0.1f)
            {
                isCenter = false;
                break;
            }
        }

		return isCenter;
	}

	
	private void InitRotateAngles()
	{
		for (int i = 0; i < anglesCount; i++) 
		{
			// Yields five tilts about z: -30, -15, 0, 15 and 30 degrees.
			rotateAngles[i] = new Vector3 (0.0f, 0.0f, i * 15 - 30);
		}
	}

	private void InitSelectedWordsPosition(float radius, int wordsCount)
	{
        // The circle grows 3% per letter beyond three: a radius of 100 with 5 letters becomes 106.
        radius *= 1 + (wordsCount - 3) * 0.03f;

        float angle = 360f;
        float angleNumber = Mathf.PI * 2 * angle / 360;
        float angleCenter = angleNumber;
        float deltaAngle = angleNumber / wordsCount;

        for (int i = 0; i < wordsCount; i++)
		{
            float cos = Mathf.Cos(angleCenter);
            float sin = Mathf.Sin(angleCenter);
			// Starting at 2π and stepping back by 2π/n, (sin, cos) puts slot 0 straight above the
			// centre and the rest counter-clockwise; for 4 letters that is top, left, bottom,
			// right.
			selectedWordsPosition [i] = new Vector3 (radius * sin, radius * cos, 0f) + selectWord.transform.position;
            angleCenter -= deltaAngle;
		}
	}

	private void InitWords()
	{
		GameObject[] initWords = CreateGameLevel.Instance.InitWords();
		// CopyTo throws if CreateGameLevel returns more tiles than WordsCount.
		initWords.CopyTo (Words, 0);

        for (int i = 0; i < WordsCount; i++)
		{
			Words [i].transform.SetParent (selectWord.transform);
			Words [i].transform.localScale = Vector3.one;
			Words [i].AddComponent<WordDrawLine> ();
            Words[i].AddComponent<ClearDrawLine>();
		}
	}
	private void WordsRotate()
	{
		for (int i = 0; i < WordsCount; i++) 
		{
			int RandomRotate = UnityEngine.Random.Range (0, anglesCount);
			Words [i].transform.rotation = Quaternion.identity;
			Words [i].transform.DORotate (rotateAngles [RandomRotate], delayTimer);
		}
	}

	private void WordsMoveToPositionAnimation(float delayTimer = 0.0f)
	{
		for (int i = 0; i < WordsCount; i++)
		{
			Words [i].transform.DOMove (selectedWordsPosition[i], delayTimer);
		}
	}

	private void WordsMoveToPosition()
	{
		for (int i = 0; i < WordsCount; i++)
		{
			Words [i].transform.position = selectedWordsPosition[i];
		}
	}

	public void OnShuffleBtnClick()
	{
		MonoSingleton<LevelSounds>.Instance.PlayAudio ("btn_click");
		MonoSingleton<LevelSounds>.Instance.PlayAudio ("shuffle");
		foreach (var item in Words) {
			item.transform.DOMove (selectWord.transform.position, delayTimer);
		}

		ShuffleSequence ();
		OnShuffleAnimation ();
        // The callback is scheduled with the same delayTimer as the gather tween, so the tiles fly
        // out from the centre to their shuffled slots.
        Function.delayCall(() => 
        {
            WordsMoveToPositionAnimation(delayTimer);
            WordsRotate();
        }, delayTimer);
    }

	private void OnShuffleAnimation()
	{
		ShuffleImage.transform.DOScale(endScale, duration);
		ShuffleButton.transform.DOScale(endScale, duration);

		float timer = 0.0f;
		DOTween.To(() => timer, x => timer = x, 1f, duration).OnComplete(() =>
		{
			ShuffleImage.transform.DOScale(scale, duration);
		});

		DOTween.To(() => timer, x => timer = x, 1f, duration).OnComplete(() =>
		{
			ShuffleButton.transform.DOScale(scale, duration);
		});
	}

	private void ShuffleSequence()
	{
		for (int i = 0; i < WordsCount; i++) 
		{
			// Slot i may swap with any slot, itself included, because the integer Random.Range
			// excludes its upper bound.
			int RandomIndex = UnityEngine.Random.Range (0, WordsCount);
			Vector3 temp = selectedWordsPosition [i];
			selectedWordsPosition [i] = selectedWordsPosition [RandomIndex];
			selectedWordsPosition [RandomIndex] = temp;
		}
	}
}
