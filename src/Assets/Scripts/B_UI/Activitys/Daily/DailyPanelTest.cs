/*
 * Ticking debug in the inspector shows the daily reward panel once and clears the flag.
 */
using UnityEngine;
public class DailyPanelTest : MonoBehaviour
{
	public bool debug;
	private void Start()
	{
	}
	private void Update()
	{
		if (this.debug)
		{
			this.debug = false;
			DailyReward.Instance.Show(true);
		}
	}
}
