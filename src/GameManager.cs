using UnityEngine;

/// <summary>
/// Scene object whose GameObject also carries the AndroidAdMobBanner; state is set by PanelItemShop.
/// </summary>
public class GameManager : MonoBehaviour {

	public enum GameState {
		Playing
	}

	public static GameManager instance;

	public GameState state;

	void Awake () {
		instance = this;
	}
}
