// the sound categories some callers give GameSoundManager as its int priority
public class SoundManager
{
	public enum SoundType
	{
		MINIGAMES = 0
	}
}
