using System;

// charges used one at a time and refilled one per interval of real time; saved as the moment all are refilled
public class PeriodicFeatureTimerCharges
{
	private EPeriodicTimers m_TimerId;
	private int m_MaxCharges;
	private TimeSpan m_Interval;

	public PeriodicFeatureTimerCharges(EPeriodicTimers timer_id, int max_charges, TimeSpan interval)
	{
		m_TimerId = timer_id;
		m_MaxCharges = max_charges;
		m_Interval = interval;
	}

	private DateTime GetFullChargeTime()
	{
		GameSaveManager.PeriodicTimerData data = GameSaveManager.GetPointer().GetPeriodicTimerData(m_TimerId);
		return PeriodicFeatureTimer.ToDateTime(data.next_full_charged_date, data.next_full_charged_time);
	}

	private void SaveFullChargeTime(DateTime time)
	{
		GameSaveManager.GetPointer().SavePeriodicTimerData(m_TimerId, PeriodicFeatureTimer.ToDate(time), PeriodicFeatureTimer.ToTime(time));
	}

	private TimeSpan GetTimeTillFullCharge()
	{
		return GetFullChargeTime() - DateTime.Now;
	}

	public int GetNumCharges()
	{
		TimeSpan till_full = GetTimeTillFullCharge();
		if (till_full <= TimeSpan.Zero)
			return m_MaxCharges;
		int missing = (int)Math.Ceiling(till_full.Ticks / (double)m_Interval.Ticks);
		return Math.Max(0, m_MaxCharges - missing);
	}

	public int GetMaxCharges()
	{
		return m_MaxCharges;
	}

	public bool IsMaxCharged()
	{
		return GetNumCharges() >= m_MaxCharges;
	}

	public string GetTimeTillNextChargeString()
	{
		TimeSpan till_full = GetTimeTillFullCharge();
		if (till_full <= TimeSpan.Zero)
			return PeriodicFeatureTimer.TimeSpanToString(TimeSpan.Zero);
		long rest = till_full.Ticks % m_Interval.Ticks;
		return PeriodicFeatureTimer.TimeSpanToString(new TimeSpan(rest == 0 ? m_Interval.Ticks : rest));
	}

	public void SubtractCharge()
	{
		if (GetNumCharges() <= 0)
			return;
		DateTime now = DateTime.Now;
		DateTime full = GetFullChargeTime();
		if (full < now)
			full = now;
		SaveFullChargeTime(full + m_Interval);
	}

	public void SaveAsFullyCharged()
	{
		SaveFullChargeTime(DateTime.Now);
	}
}
