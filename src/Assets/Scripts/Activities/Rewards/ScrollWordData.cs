/*
 * Holds the scroll-word state as a lazily loaded static. When nothing is stored, it starts with
 * the full count per refresh and the current time as the last refresh, without saving it.
 */
using System;
public class ScrollWordData
{
	public static ScrollWordDataEntity _data;
	public static ScrollWordDataEntity Data
	{
		get
		{
			if (ScrollWordData._data == null)
			{
				ScrollWordData._data = ScrollWordDao.LoadData();
				if (ScrollWordData._data == null)
				{
					ScrollWordData._data = new ScrollWordDataEntity();
					ScrollWordData._data.lastRefreshDate = DateUtil.FormateDateTime(DateTime.Now);
					ScrollWordData._data.nowCount = ScrollWordConfig.Instance.countPerRefresh;
				}
			}
			return ScrollWordData._data;
		}
	}
}
