using UnityEngine;

/// <summary>
/// Front for effects and music (through MusicManager), the ad banner on GameManager's object and
/// the leaderboard. Made on first getInstance and kept across scenes.
/// </summary>
public class TDGameManager : MonoBehaviour {

	public static TDGameManager instance;

	public static TDGameManager getInstance () {
		if (instance == null) {
			GameObject go = new GameObject ("TDGameManager");
			instance = go.AddComponent<TDGameManager> ();
			DontDestroyOnLoad (go);
		}
		return instance;
	}

	/// <summary>
	/// The source playing the effect; null when effects are off or the name is empty.
	/// </summary>
	public AudioSource playSfx (string name) {
		return MusicManager.instance.PlaySFX (name);
	}

	public void stopBGMusic () {
		MusicManager.instance.StopBGM ();
	}

	public void stopAllSFX () {
		MusicManager.instance.StopAllSFX ();
	}

	public void hideBanner (bool hide) {
		if (GameManager.instance == null) {
			return;
		}
		AndroidAdMobBanner banner = GameManager.instance.GetComponent<AndroidAdMobBanner> ();
		if (banner == null) {
			return;
		}
		if (hide) {
			banner.HideBanner ();
		} else {
			banner.ShowBanner ();
		}
	}

	public void ShowLeaderboard () {
		GooglePlayManager.Instance.ShowLeaderBoardById ("LEADERBOARD_ID_00");
	}
}
