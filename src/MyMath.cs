public class MyMath
{
	public static float ClampRot0To360(float deg)
	{
		deg %= 360f;
		if (deg < 0f)
			deg += 360f;
		return deg;
	}
}
