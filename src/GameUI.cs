/*
 * Runs the in-game HUD. On start it sets up GameData and hides the banner, fades in, picks
 * background music by stage index, and fills in the stage, level and emblem. It then refreshes
 * enemy HP and experience every half second. On the first stage a coroutine shows the tutorial
 * after 1.5 s and pauses the game. The setting and pause buttons also freeze time, open their
 * panels and show the banner.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class GameUI : MonoBehaviour
{
    public GameObject panelSettingbg;
    public GameObject panelPause;
    public GameObject panelFade;
    public GameObject panelShop;
    public GameObject panelTutor;
    public Text enemyHPText;
    public Image enemyHPBar;
    public Image expBar;
    public Text txtExp;
    public Text txtLV;
    public Image emblemImage;
    public Sprite[] emblemSprites;
    public Text stageText;
    public float[] unitCoolTimes = new float[8];
    
    void Start()
    {
        GameData.getInstance().init();
        TDGameManager.getInstance().hideBanner(true);
        panelFade.SetActive(true);
        panelFade.SendMessage("fadeOut");

        StartCoroutine("showOnStartup");

        switch (GameData.getInstance().cLevel)
        {
            // Stage indices 4, 10, 17 and 23 (shown as Stages 5, 11, 18 and 24) get boss music,
            // and every other stage gets the normal track.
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

        // cLevel is zero-based, so a cLevel of 0 is shown as "Stage 1".
        stageText.text = "Stage " + (GameData.getInstance().cLevel + 1);

        GameData gd = GameData.getInstance();
        enemyHPText.text = gd.enemyHP + "/" + gd.enemyMaxHP;

        txtLV.text = "LV." + GameData.getInstance().myLevel;
        string emblem = Singleton<DBTableManager>.Instance.defineLevels[GameData.getInstance().myLevel].strEmblem;
        // Carriage returns are removed from the table string so it can equal a sprite name
        // exactly.
        emblem = emblem.Replace("\r", string.Empty);

        // The loop never breaks, so the last matching sprite wins. If no sprite matches, the image
        // keeps its current sprite.
        for (int i = 0; i < emblemSprites.Length; i++)
        {
            if (emblemSprites[i].name == emblem)
            {
                emblemImage.sprite = emblemSprites[i];
            }
        }
        emblemImage.SetNativeSize();
        // The first refresh runs at once, then one runs every 0.5 s.
        InvokeRepeating("UpdateEnemyHP", 0, 0.5f);
    }
    private IEnumerator showOnStartup()
    {
        yield return new WaitForSeconds(1.5f);
        // Covers only index 0 and below, so the tutorial appears on the first stage only.
        if (GameData.getInstance().cLevel <= 0)
        {
            panelTutor.SetActive(true);
            TDGameManager.getInstance().hideBanner(false);
            Time.timeScale = 0;
        }
    }
    private void UpdateEnemyHP()
    {
        GameData gd = GameData.getInstance();
        enemyHPText.text = gd.enemyHP + "/" + gd.enemyMaxHP;
        enemyHPBar.fillAmount = gd.enemyHP / gd.enemyMaxHP;

        // Stored as a float so levelExp divides to a fraction, for example 30 / 120 gives 0.25.
        float maxExp = Singleton<DBTableManager>.Instance.defineLevels[GameData.getInstance().myLevel].nMaxExp;
        expBar.fillAmount = gd.levelExp / maxExp;
        // The maximum is cast to int and shown as a whole number, for example "30 / 120".
        txtExp.text = GameData.getInstance().levelExp.ToString() + " / " + ((int)maxExp).ToString("#");
        txtLV.text = "LV." + GameData.getInstance().myLevel;
    }

    public void OnClick(GameObject g)
    {
        // Buttons are told apart by their GameObject name, and any other name does nothing.
        switch (g.name)
        {
            case "btnsetting":
                TDGameManager.getInstance().playSfx("menuup");
                Time.timeScale = 0;
                panelSettingbg.transform.parent.gameObject.SetActive(true);
                // SetUpdate(true) runs the tween on unscaled time, so it still animates after
                // timeScale was set to 0 two lines above.
                panelSettingbg.transform.DOMoveY(1.0f, 1.0f).SetEase(Ease.InBounce).SetUpdate(true);
                TDGameManager.getInstance().hideBanner(false);
                break;
            case "btnpause":
                TDGameManager.getInstance().playSfx("click");
                Time.timeScale = 0;
                panelPause.SetActive(true);
                TDGameManager.getInstance().hideBanner(false);
                break;
        }
    }
}
