public enum EPeriodicTimers
{
	Unknown,
	Room1_Crystal1,
	Room2_Crystal1,
	Room3_Crystal1,
}
