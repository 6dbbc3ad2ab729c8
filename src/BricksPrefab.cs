/// <summary>
/// Serializable pairing of a brick prefab with a brick type, which defaults to ANY.
/// </summary>
[System.Serializable]
public class BricksPrefab
{
	public BricksBrick			prefab;
	public BricksBrick.EBrickTypes	tpe = BricksBrick.EBrickTypes.ANY;
}
