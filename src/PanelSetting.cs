/*
 * A settings menu that localizes its labels and shows GameData's music and SFX flags on two pairs
 * of toggles. It applies and saves a change whenever a toggle turns on. The flags read inversely
 * to their names: 0 means enabled and 1 means disabled, saved under "sound" and "sfx". Resume and
 * Tutorial slide the background up with an unscaled DOTween, then hide the panel and set
 * Time.timeScale to 1. Level starts a fade toward "LevelMenu".
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelSetting : MonoBehaviour {
	public Toggle toggleMusicOn;
	public Toggle toggleMusicOff;
	public Toggle toggleSFXOn;
	public Toggle toggleSFXOff;

	public Text setTitle;
	public Text setMusic;
	public Text setSfx;
	public Text setResume;
	public Text setTutorial;

	/// <summary>
	/// Assigned in Start from the child "bg"; OnClick's tweens depend on it being set.
	/// </summary>
	GameObject bg;
	public GameObject panelFade;
	public GameObject panelTutor;

	// Use this for initialization
	void Start () {
		bg = transform.Find("bg").gameObject;

		// DontRequireReceiver avoids an error if panelFade has no fadeOut handler.
		panelFade.SendMessage("fadeOut", SendMessageOptions.DontRequireReceiver);

		setTitle.text = Localization.Instance.GetString ("setting");
		setMusic.text = Localization.Instance.GetString ("setMusic");
		setSfx.text = Localization.Instance.GetString ("setSfx");
		setResume.text = Localization.Instance.GetString ("btnResume");
		setTutorial.text = Localization.Instance.GetString ("btnTutorial");
		refresh ();
	}
	void refresh()
	{
		// Only the toggle matching the stored flag is switched on, here music with 0 meaning on.
		if (GameData.getInstance().isSoundOn == 0) 
		{
			toggleMusicOn.isOn = true;
		} 
		else 
		{
			toggleMusicOff.isOn = true;
		}
		
		if (GameData.getInstance().isSfxOn == 0) 
		{
			toggleSFXOn.isOn = true;
		} 
		else 
		{
			toggleSFXOff.isOn = true;
		}
	}
	// Update is called once per frame
	void Update () {
	
	}

	public void OnToggle(Toggle toggle)
	{
		// A toggle reports both turning on and turning off; acting only on the one that turned on
		// handles each change once.
		if (toggle.isOn) {		
			switch(toggle.name)
			{
			case "musicoff":
				GameData.getInstance().isSoundOn=1;
				TDGameManager.getInstance().stopBGMusic();
				break;
			case "musicon":
				GameData.getInstance().isSoundOn=0;
				// Levels 4, 10, 17 and 23 play the boss track, e.g. cLevel 10 plays
				// "defense_boss_stage"; any other level plays "mode_defense".
				switch(GameData.getInstance().cLevel)
				{
				
				case 4:
					MusicManager.instance.PlayBGM("defense_boss_stage");
					break;
				case 10:
					MusicManager.instance.PlayBGM("defense_boss_stage");
					break;
				case 17:
					MusicManager.instance.PlayBGM("defense_boss_stage");
					break;
				case 23:
					MusicManager.instance.PlayBGM("defense_boss_stage");
					break;
				default:
					MusicManager.instance.PlayBGM("mode_defense");
					break;
				}
				break;
			case "sfxoff":
				GameData.getInstance().isSfxOn=1;
				TDGameManager.getInstance().stopAllSFX();
				break;
			case "sfxon":
				GameData.getInstance().isSfxOn=0;
				break;
			}
			// Both flags are written after any change, not just the one that changed.
			PlayerPrefs.SetInt("sfx", GameData.getInstance().isSfxOn);
			PlayerPrefs.SetInt("sound", GameData.getInstance().isSoundOn);
			refresh();
		}
	}

	public void OnClick(GameObject g)
	{
		switch(g.name)
		{
		case "btnResume":
			TDGameManager.getInstance().hideBanner(true);
			TDGameManager.getInstance().playSfx("menuclose");
			// SetUpdate(true) makes the tween ignore Time.timeScale, so it still moves while time
			// is stopped.
			bg.transform.DOMoveY(10f,1f, false).OnComplete(resumegame).SetUpdate(true);
			break;
		case "btnLevel":
			TDGameManager.getInstance().hideBanner(true);
			TDGameManager.getInstance().playSfx("click");
			panelFade.SetActive(true);
			panelFade.SendMessage("fadeIn","LevelMenu");
			break;
		case "btnTutor":
			TDGameManager.getInstance().playSfx("menuclose");
			// In DOTween a second OnComplete replaces the first, so only showTutor runs at the
			// end; it calls resumegame itself.
			bg.transform.DOMoveY(10f,1f, false).OnComplete(resumegame).SetUpdate(true).OnComplete(showTutor);
			break;
		}
	}
	void resumegame()
	{
		Time.timeScale=1f;
		gameObject.SetActive(false);
	}
	void showTutor()
	{
		// Time is restored and this panel hidden before the tutorial panel appears.
		resumegame ();
		panelTutor.SetActive (true);
	}
}
