/*
 * Runs the title menu: on start it hides the banner, sets GameData.cLevel to -1, triggers
 * panelFade's fade-out, localizes the button labels, shows the English title and sets the music
 * and SFX toggles from GameData's 1/0 flags. OnClick routes by button name to the level menu, a
 * store search page, the shop or the leaderboard. OnToggle writes each flag to GameData and to
 * PlayerPrefs "sound" or "sfx".
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelMain : MonoBehaviour {
	
	public Text			btnStart;
	public Text			btnMore;
	public Text			btnReview;
	public GameObject	titleCN;
	public GameObject	titleEN;
	public Toggle toggleMusic;
	public Toggle toggleSFX;
	public GameObject	panelShop;
	public GameObject	panelFade;
	
	// Use this for initialization
	void Start ()
	{
		TDGameManager.getInstance().hideBanner(true);
		GameData.getInstance().cLevel = -1;
		
		panelFade.SetActive(true);
		// panelFade is activated first, then told through SendMessage to run its fadeOut method.
		panelFade.SendMessage("fadeOut");
		
		btnStart.text	= Localization.Instance.GetString("gameStart");
		btnMore.text	= Localization.Instance.GetString("moreGame");
		btnReview.text	= Localization.Instance.GetString("rateReview");

		if(titleCN != null) {
			titleCN.SetActive(false);
		}
		if(titleEN != null) {
			titleEN.SetActive(true);
		}
		
		// GameData keeps these flags as 1 or 0, and only 1 turns a toggle on.
		if(GameData.getInstance().isSoundOn == 1)
			toggleMusic.isOn = true;
		else
			toggleMusic.isOn = false;
		if(GameData.getInstance().isSfxOn == 1)
			toggleSFX.isOn = true;
		else
			toggleSFX.isOn = false;
		
		TDGameManager.getInstance().hideBanner(true);
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	public void OnClick(GameObject g)
	{
		switch(g.name)
		{
		case "btnStart":
			TDGameManager.getInstance().playSfx("click");
			panelFade.SetActive(true);
			// The scene name "LevelMenu" is passed to panelFade's fadeIn.
			panelFade.SendMessage("fadeIn", "LevelMenu");
			break;
		case "btnMore":
			TDGameManager.getInstance().playSfx("click");
			// WP8Player does nothing here; other platforms open a store search page.
			if(Application.platform == RuntimePlatform.WP8Player) {
			} else {
				Application.OpenURL("http://itunes.apple.com/WebObjects/MZSearch.woa/wa/search?submit=seeAllLockups&media=software&entity=software&term=xxxxxx");
			}
			break;
		case "btnReview":
			TDGameManager.getInstance().playSfx("click");
			break;
		case "btnShop":
			TDGameManager.getInstance().playSfx("click");
			panelShop.SetActive(true);
			// The shop object is activated, then told to show itself through SendMessage.
			panelShop.SendMessage("showPanel");
			break;
		case "btnGC":
			TDGameManager.getInstance().playSfx("click");
			TDGameManager.getInstance().ShowLeaderboard();
			break;
		default:
			break;
		}
	}
	
	public void OnToggle(Toggle toggle)
	{
		switch(toggle.gameObject.name)
		{
		case "ToggleMusic":
			TDGameManager.getInstance().playSfx("click");
			// On sets isSoundOn to 1 and calls stopBGMusic; off sets 0 and plays the "map" BGM.
			if(toggle.isOn) {
				GameData.getInstance().isSoundOn = 1;
				TDGameManager.getInstance().stopBGMusic();
			} else {
				GameData.getInstance().isSoundOn = 0;
				MusicManager.instance.PlayBGM("map");
			}
			// The flag is saved so later sessions read the same value.
			PlayerPrefs.SetInt("sound", GameData.getInstance().isSoundOn);
			break;
		case "ToggleSfx":
			TDGameManager.getInstance().playSfx("click");
			// On sets isSfxOn to 1 and calls stopAllSFX; off only sets 0.
			if(toggle.isOn) {
				GameData.getInstance().isSfxOn = 1;
				TDGameManager.getInstance().stopAllSFX();
			} else {
				GameData.getInstance().isSfxOn = 0;
			}
			PlayerPrefs.SetInt("sfx", GameData.getInstance().isSfxOn);
			break;
		default:
			break;
		}
		
	}
}
