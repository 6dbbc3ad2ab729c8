using System;

// a feature usable once per interval of real time; its last use is saved as two ints (day, second of the day)
public class PeriodicFeatureTimer
{
	private GameSaveManager.ESavedIntsTypes m_DateSaveInt;
	private GameSaveManager.ESavedIntsTypes m_TimeSaveInt;
	private TimeSpan m_Interval;

	public PeriodicFeatureTimer(GameSaveManager.ESavedIntsTypes date_save_int, GameSaveManager.ESavedIntsTypes time_save_int, TimeSpan interval)
	{
		m_DateSaveInt = date_save_int;
		m_TimeSaveInt = time_save_int;
		m_Interval = interval;
	}

	private DateTime GetLastUseTime()
	{
		GameSaveManager save = GameSaveManager.GetPointer();
		return ToDateTime(save.GetIntToSave(m_DateSaveInt), save.GetIntToSave(m_TimeSaveInt));
	}

	private void SaveLastUseTime(DateTime time)
	{
		GameSaveManager save = GameSaveManager.GetPointer();
		save.SetIntToSaveNoResave(m_DateSaveInt, ToDate(time));
		save.SetIntToSave(m_TimeSaveInt, ToTime(time));
	}

	private TimeSpan GetTimeTillUse()
	{
		return GetLastUseTime() + m_Interval - DateTime.Now;
	}

	public bool CanBeUsed()
	{
		return GetTimeTillUse() <= TimeSpan.Zero;
	}

	public string GetTimeTillUseString()
	{
		return TimeSpanToString(GetTimeTillUse());
	}

	public void SaveLastUseTimeAsCurrent()
	{
		SaveLastUseTime(DateTime.Now);
	}

	public void SaveLastUsedTimeToBeAvailable()
	{
		SaveLastUseTime(DateTime.Now - m_Interval);
	}

	public static int ToDate(DateTime time)
	{
		return (int)(time.Ticks / TimeSpan.TicksPerDay);
	}

	public static int ToTime(DateTime time)
	{
		return (int)(time.TimeOfDay.Ticks / TimeSpan.TicksPerSecond);
	}

	public static DateTime ToDateTime(int date, int time)
	{
		return new DateTime(date * TimeSpan.TicksPerDay + time * TimeSpan.TicksPerSecond);
	}

	// h:mm:ss, or m:ss under an hour; a started second counts as whole
	public static string TimeSpanToString(TimeSpan span)
	{
		if (span < TimeSpan.Zero)
			span = TimeSpan.Zero;
		int seconds = (int)Math.Ceiling(span.TotalSeconds);
		if (seconds >= 3600)
			return (seconds / 3600) + ":" + (seconds / 60 % 60).ToString("00") + ":" + (seconds % 60).ToString("00");
		return (seconds / 60) + ":" + (seconds % 60).ToString("00");
	}
}
