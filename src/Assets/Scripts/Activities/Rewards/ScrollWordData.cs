using System;
public class ScrollWordData
{
	public static ScrollWordDataEntity _data;
	public static ScrollWordDataEntity Data
	{
		get
		{
			bool flag = ScrollWordData._data == null;
			if (flag)
			{
				ScrollWordData._data = ScrollWordDao.LoadData();
				bool flag2 = ScrollWordData._data == null;
				if (flag2)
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
