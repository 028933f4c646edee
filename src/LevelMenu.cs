/*
 * Drives the level select screen. Start fades in, resets GameData, loads the '_'-separated star
 * string from PlayerPrefs into GameData.levelStars, sums it into myStar, and shows only the saved
 * level page. OnClick dispatches on the clicked object's name to change scene, open sliding panels
 * or page through levelPannels. It saves the page index to PlayerPrefs so the next visit opens on
 * the same page.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class LevelMenu : MonoBehaviour {

    public GameObject panelUpgrade;
    public GameObject panelShop;
    public GameObject panelHero;
    public GameObject panelFade;
    public GameObject[] levelPannels;
    public GameObject btnNext;
    public GameObject btnPrev;
    public GameObject pannelBuy;
    public GameObject panelReview;

    /// <summary>
    /// Index into levelPannels of the visible page. Start clamps it to the last page, and OnClick
    /// clamps it at both ends.
    /// </summary>
    int nCurrentLevelPannel;

    public Text txtMyLevel;
    // Use this for initialization
    void Start() {
        panelFade.SetActive(true);
        panelFade.SendMessage("fadeOut");
        GameData.getInstance().init();

        // With no saved string, every entry of levelStars is set to "0". Otherwise each
        // '_'-separated part fills the entry at the same index, so "3_2_1" fills entries 0 to 2
        // and leaves later entries unchanged.
        string levelStars = PlayerPrefs.GetString("levelStars", string.Empty);
        nCurrentLevelPannel = PlayerPrefs.GetInt("currentLevelPannel");
        if (nCurrentLevelPannel >= levelPannels.Length) {
            nCurrentLevelPannel = levelPannels.Length - 1;
        }
        string[] _temp = levelStars.Split("_"[0]);
        if (levelStars != string.Empty) {
            for(int i = 0; i < _temp.Length; i++) {
                GameData.getInstance().levelStars[i] = _temp[i];
            }
        }else {
            for (int i = 0; i < GameData.getInstance().levelStars.Length; i++) {
                GameData.getInstance().levelStars[i] = "0";
            }
        }
        
        // Button state and the star total need nCurrentLevelPannel and levelStars, so they run
        // after both are loaded.
        CheckLevelBtn();
        initView();

        for (int i = 0; i < levelPannels.Length; i++) {
            levelPannels[i].SetActive(false);
        }

        levelPannels[nCurrentLevelPannel].SetActive(true);

        if (GameData.getInstance() != null && txtMyLevel != null) {
            txtMyLevel.text = "lv" + GameData.getInstance().myLevel.ToString();
        }

        // The review panel is shown once per set flag; the flag is cleared right away so the panel
        // does not reappear on the next visit.
        if (PlayerPrefs.GetInt("reviewPopup") == 1) {
            ShowPanelReview();
            PlayerPrefs.SetInt("reviewPopup", 0);
        }

        // Keeps the level label current, refreshing it every 0.5 s for as long as this component
        // is running.
        StartCoroutine("UpdateGold", 0f);

    }

    /// <summary>
    /// Hides Prev on the first page and Next on the last; with a single page, both are hidden.
    /// </summary>
    void CheckLevelBtn() {
        btnNext.SetActive(true);
        btnPrev.SetActive(true);
        if (nCurrentLevelPannel <= 0) {//첫페이지
            btnPrev.SetActive(false);
        }
        if(nCurrentLevelPannel >= (levelPannels.Length-1)) {//마지막페이지
            btnNext.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update() {
        // Calls hideBanner(true) every frame, so it overrides the hideBanner(false) calls in
        // OnClick on the next frame.
        TDGameManager.getInstance().hideBanner(true);
    }

    IEnumerator UpdateGold() {
        while (true) {
            yield return new WaitForSeconds(0.5f);
            if (GameData.getInstance() != null && txtMyLevel != null) {
                txtMyLevel.text = "lv" + GameData.getInstance().myLevel.ToString();
            }
        }
    }

    void initView() {//Dictionary

        // Sums the parsed star entries into GameData.myStar, so "3_2_0" gives 5. int.Parse throws
        // on an empty or non-numeric entry.
        int sumStar = 0;

        for (int i = 0; i < GameData.getInstance().levelStars.Length; i++) {
            sumStar += int.Parse(GameData.getInstance().levelStars[i]);
        }

        GameData.getInstance().myStar = sumStar;

        if (GameManager.instance != null)
            GameManager.instance.GetComponent<AndroidAdMobBanner>().HideBanner();
    }

    public void OnClick(GameObject g) {
        switch (g.name) {
            case "btnBack":
                MusicManager.instance.PlaySFX("Click");
                panelFade.SetActive(true);
                panelFade.SendMessage("fadeIn", "Main Menu");
                break;

            // Sets the current level to levelPassed and fades to the scene named "game".
            case "btnConti":
                GameData.getInstance().cLevel = GameData.getInstance().levelPassed;
                panelFade.SetActive(true);
                panelFade.SendMessage("fadeIn", "game");
                break;
            // Setting isLock makes LevelGenerator.generate return without spawning. Each panel's
            // "bg" child slides to y 1.5 over 1 second with a bounce ease.
            case "btnUpgrade":
                GameData.getInstance().isLock = true;
                TDGameManager.getInstance().playSfx("menuup");
                panelUpgrade.SetActive(true);
                panelUpgrade.transform.Find("bg").DOMoveY(1.5f, 1).SetEase(Ease.InBounce);
                TDGameManager.getInstance().hideBanner(false);
                break;
            case "btnShop":
                GameData.getInstance().isLock = true;
                TDGameManager.getInstance().playSfx("menuup");
                panelShop.SetActive(true);
                panelShop.transform.Find("bg").DOMoveY(1.5f, 1).SetEase(Ease.InBounce);
                TDGameManager.getInstance().hideBanner(false);
                break;
            case "btnHero":
                GameData.getInstance().isLock = true;
                TDGameManager.getInstance().playSfx("menuup");
                panelHero.SetActive(true);
                panelHero.transform.Find("bg").DOMoveY(1.5f, 1).SetEase(Ease.InBounce);
                break;
            // Next and Prev clamp the index, save it, then show only the new page and refresh the
            // arrow buttons.
            case "btnNext":
                nCurrentLevelPannel++;
                if (nCurrentLevelPannel >= levelPannels.Length) {
                    nCurrentLevelPannel = levelPannels.Length - 1;
                }
                PlayerPrefs.SetInt("currentLevelPannel", nCurrentLevelPannel);

                for (int i = 0; i < levelPannels.Length; i++) {
                    levelPannels[i].SetActive(false);
                }
                levelPannels[nCurrentLevelPannel].SetActive(true);
                CheckLevelBtn();
                break;
            case "btnPrev":
                nCurrentLevelPannel--;
                if (nCurrentLevelPannel <= 0) {
                    nCurrentLevelPannel = 0;
                }
                PlayerPrefs.SetInt("currentLevelPannel", nCurrentLevelPannel);

                for (int i = 0; i < levelPannels.Length; i++) {
                    levelPannels[i].SetActive(false);
                }
                levelPannels[nCurrentLevelPannel].SetActive(true);
                CheckLevelBtn();
                break;
        }
    }

    /// <summary>
    /// Activates the fade panel and forwards the scene name to its fadeIn handler.
    /// </summary>
    void fadeIn(string cname) {
        panelFade.SetActive(true);
        panelFade.SendMessage("fadeIn", cname);
    }

    public void ShowPanelBuy() {
      pannelBuy.SetActive(true);
      pannelBuy.SendMessage("showPanel");
    }

    public void ShowPanelReview() {
        panelReview.SetActive(true);
    }

    public void OpenUrl(string strUrl) {
        Application.OpenURL(strUrl);
    }

}
