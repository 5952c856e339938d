using UnityEngine;
public class DailyPanelTest : MonoBehaviour
{
	public bool debug;
	private void Start()
	{
	}
	private void Update()
	{
		bool flag = this.debug;
		if (flag)
		{
			this.debug = false;
			DailyReward.Instance.Show(true);
		}
	}
}
