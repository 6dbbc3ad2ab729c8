using UnityEngine;

// a rune on an emblem hut, shown once its level is won
[System.Serializable]
public class MoMHut_rune
{
	public Transform m_Rune;
	public int m_LevelToWin;
}
