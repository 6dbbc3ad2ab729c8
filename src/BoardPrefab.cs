/// <summary>
/// Serializable pairing of a board type with a visual prefab path.
/// </summary>
[System.Serializable]
public class BoardPrefab
{
	public BricksBoard.BoardTypes	tpe;
	public string					vis_prefab_path;
}
