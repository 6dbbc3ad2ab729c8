// Stand-in for the video ads service: the platform knows ads, but no video ever becomes available here.
using UnityEngine;

public interface VideoAdsManagerListner
{
	void OnVideoStarted();
	void OnVideoEndedSuccess();
	void OnVideoEndedInterrupted();
}

public class VideoAdsManager : MonoBehaviour
{
	static VideoAdsManager m_Singleton;

	public static VideoAdsManager GetPointer()
	{
		if (m_Singleton == null)
		{
			GameObject go = new GameObject("VideoAdsManager");
			m_Singleton = go.AddComponent<VideoAdsManager>();
			DontDestroyOnLoad(go);
		}
		return m_Singleton;
	}

	void OnDestroy()
	{
		if (m_Singleton == this)
			m_Singleton = null;
	}

	public bool AreAdsAvailableOnThisPlatform()
	{
		return true;
	}

	public bool HasWaitingVideo()
	{
		return false;
	}

	public void ShowVideo(VideoAdsManagerListner listner)
	{
		listner.OnVideoEndedInterrupted();
	}
}
