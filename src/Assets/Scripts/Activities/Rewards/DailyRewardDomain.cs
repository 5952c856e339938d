/*
 * A serializable pair of integers, gold and adsMul.
 */
using System;

[Serializable]
public class DailyRewardDomain
{
	public int gold;
	public int adsMul;
}
