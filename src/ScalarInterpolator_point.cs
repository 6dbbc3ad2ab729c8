[System.Serializable]
public class ScalarInterpolator_point
{
	public float val;
	public float t;
}
