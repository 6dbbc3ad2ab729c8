public interface AlphaFadeSprite_listner
{
	void OnFadeFinished(bool fade_in);
}
