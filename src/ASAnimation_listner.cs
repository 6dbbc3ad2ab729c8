// told when an animation of a sequence has played to its end
public interface ASAnimation_listner
{
	void OnAnimEnded();
}
