using System.Collections.Generic;

// piecewise-linear curve through (value, time) keys
public class ScalarInterpolator
{
	private List<ScalarInterpolator_point> m_Points = new List<ScalarInterpolator_point>();

	public void AddPoint(float val, float t)
	{
		ScalarInterpolator_point pt = new ScalarInterpolator_point();
		pt.val = val;
		pt.t = t;

		int idx = m_Points.Count;
		while (idx > 0 && m_Points[idx - 1].t > t)
			idx--;
		m_Points.Insert(idx, pt);
	}

	public float GetPoint(float t)
	{
		if (m_Points.Count == 0)
			return 0f;
		if (t <= m_Points[0].t)
			return m_Points[0].val;

		for (int i = 1; i < m_Points.Count; i++)
		{
			if (t <= m_Points[i].t)
			{
				ScalarInterpolator_point a = m_Points[i - 1];
				ScalarInterpolator_point b = m_Points[i];
				if (b.t <= a.t)
					return b.val;
				return a.val + (b.val - a.val) * (t - a.t) / (b.t - a.t);
			}
		}
		return m_Points[m_Points.Count - 1].val;
	}
}
