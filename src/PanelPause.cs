/*
 * Runs the pause menu: Start localizes its labels, and OnClick routes by button name. Resume sets
 * timeScale to 1 and hides the panel and banner, while Retry and Level hand a scene name ("game"
 * or "LevelMenu") to panelFade's fadeIn.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelPause : MonoBehaviour {
	
	public Text			pauseTitle;
	public Text			btnResume;
	public Text			btnLevelMenu;
	public GameObject	panelFade;
	
	void Start()
	{
		pauseTitle.text	   = Localization.Instance.GetString("pauseTitle");
		btnResume.text	   = Localization.Instance.GetString("btnResume");
		btnLevelMenu.text  = Localization.Instance.GetString("btnLevelMenu");
	}
	
	void Update()
	{

	}
	
	public void OnClick(GameObject g)
	{
		switch(g.name)
		{
		case "btnResume":
			TDGameManager.getInstance().playSfx("click");
			// Time runs again at normal speed before the panel hides.
			Time.timeScale = 1F;
			base.gameObject.SetActive(false);
			TDGameManager.getInstance().hideBanner(true);
			break;
		case "btnRetry":
			TDGameManager.getInstance().playSfx("click");
			panelFade.SetActive(true);
			// The scene named "game" is loaded through panelFade's fade-in.
			panelFade.SendMessage("fadeIn","game");
			break;
		case "btnLevel":
			TDGameManager.getInstance().playSfx("click");
			panelFade.SetActive(true);
			panelFade.SendMessage("fadeIn","LevelMenu");
			TDGameManager.getInstance().hideBanner(true);
			break;
		default:
			break; 
		}
	}
	
	private void resumegame()
	{
		// Does Resume's work without playing a sound or hiding the banner.
		Time.timeScale = 1F;
		this.gameObject.SetActive(false);
	}
}
