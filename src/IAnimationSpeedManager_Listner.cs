public interface IAnimationSpeedManager_Listner
{
	void OnAnimSpeedChanged();
}
