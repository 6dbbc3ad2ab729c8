public struct Point2
{
	public int x;
	public int z;

	public Point2(int x, int z)
	{
		this.x = x;
		this.z = z;
	}
}
