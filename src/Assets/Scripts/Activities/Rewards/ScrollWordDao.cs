/*
 * Persists the scroll-word progress and the set of used words as JSON strings in PlayerPrefs, and
 * advances the play counter after each finished play. FinishPlayOne changes only the in-memory
 * ScrollWordData.Data; SaveData must be called to store it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class ScrollWordDao
{
	private const string SCROLL_USED_WORDS = "_scroll_used_words";
	private const string DATA_KEY = "_scroll_word_data";
	public static ScrollWordDataEntity LoadData()
	{
		// Stays null when the key is absent or parsing throws, so ScrollWordData can fall back to
		// fresh data.
		ScrollWordDataEntity scrollWordDataEntity = null;
		try
		{
			if (PlayerPrefs.HasKey(DATA_KEY))
			{
				string json = PlayerPrefs.GetString(DATA_KEY);
				scrollWordDataEntity = JsonUtil.DeserializeObject<ScrollWordDataEntity>(json);
			}
		}
		catch
		{
		}
		return scrollWordDataEntity;
	}
	public static void SaveData()
	{
		string value = JsonUtil.SerializeObject(ScrollWordData.Data);
		PlayerPrefs.SetString(DATA_KEY, value);
	}
	public static HashSet<string> LoadUsedWords()
	{
		HashSet<string> hashSet = null;
		try
		{
			if (PlayerPrefs.HasKey(SCROLL_USED_WORDS))
			{
				string json = PlayerPrefs.GetString(SCROLL_USED_WORDS);
				List<string> collection = JsonUtil.DeserializeObject<List<string>>(json);
				hashSet = new HashSet<string>(collection);
			}
		}
		catch
		{
		}
		// Unlike LoadData, a missing or unreadable list yields an empty set rather than null.
		if (hashSet == null)
		{
			hashSet = new HashSet<string>();
		}
		return hashSet;
	}
	public static void SaveUsedWords(HashSet<string> words)
	{
		string value = JsonUtil.SerializeObject(words);
		PlayerPrefs.SetString(SCROLL_USED_WORDS, value);
	}
	public static void ClearUsedWords()
	{
		PlayerPrefs.DeleteKey(SCROLL_USED_WORDS);
	}
	public static void FinishPlayOne()
	{
		DateTime now = DateTime.Now;
		DateTime dt = DateUtil.ParseDateTimeOrNow(ScrollWordData.Data.lastRefreshDate);
		TimeSpan timeSpan = now - dt;
		// Past the interval the count refills and this play is spent at once: with countPerRefresh
		// 3 and a 24-hour interval, a play 25 hours after the last refresh leaves 2.
		if (timeSpan.TotalHours > ScrollWordConfig.Instance.refreshInterval)
		{
			ScrollWordData.Data.nowCount = ScrollWordConfig.Instance.countPerRefresh - 1;
			ScrollWordData.Data.lastRefreshDate = DateUtil.FormateDateTime(now);
		}
		else
		{
			// A refresh time in the future or a count already at zero leaves the count unchanged.
			if (timeSpan.TotalSeconds > 0.0 && ScrollWordData.Data.nowCount > 0)
			{
				ScrollWordData.Data.nowCount--;
			}
		}
	}
}
