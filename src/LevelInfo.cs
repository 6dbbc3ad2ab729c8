public class LevelInfo
{
	public int m_LevelId;
	public int m_RuneToWinIdx = 0;
	public bool m_IsWon = false;

	public bool IsWon()
	{
		return m_IsWon;
	}
}
