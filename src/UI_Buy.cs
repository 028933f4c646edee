/*
 * Shows "not enough coins" panels. On Start each panel fills its text from Localization, and a
 * click hides the panel and opens panelBuy with a showPanel message. Panel 1 takes its Text fields
 * from the Inspector; panel 2 finds them by child path.
 */
using UnityEngine;

public class PanelNotEnoughCoin1 : MonoBehaviour
{
    //硬币不够面板1
    public GameObject panelBuy;
    public UnityEngine.UI.Text title;
    public UnityEngine.UI.Text tip;
    public UnityEngine.UI.Text btnGetCoin;

    void Start()
    {
        title.text = Singleton<Localization>.Instance.GetString("notEnough");
        tip.text = Singleton<Localization>.Instance.GetString("dontMiss");
        btnGetCoin.text = Singleton<Localization>.Instance.GetString("btnGetCoin");
    }

    void Update()
    {

    }

    public void OnClick()
    {
        TDGameManager.getInstance().playSfx("menuup");
        // Hides this panel before activating panelBuy, so panelBuy is active when showPanel is
        // sent.
        gameObject.SetActive(false);
        panelBuy.SetActive(true);
        panelBuy.SendMessage("showPanel");
    }
}

public class PanelNotEnoughCoin2 : MonoBehaviour
{
    //硬币不够面板2
    public GameObject panelBuy;

    void Start()
    {
        // Texts are found under the "bg" child by name; if a path is renamed, Find returns null
        // and Start throws.
        transform.Find("bg").Find("title").GetComponent<UnityEngine.UI.Text>().text = Singleton<Localization>.Instance.GetString("notEnough");
        transform.Find("bg").Find("tip1").GetComponent<UnityEngine.UI.Text>().text = Singleton<Localization>.Instance.GetString("notEnoughTip");
        transform.Find("bg").Find("btnConfirm").GetComponentInChildren<UnityEngine.UI.Text>().text = Singleton<Localization>.Instance.GetString("btnGetCoin");
    }

    void Update()
    {

    }

    public void OnClick()
    {
        TDGameManager.getInstance().playSfx("menuup");
        gameObject.SetActive(false);
        panelBuy.SetActive(true);
        panelBuy.SendMessage("showPanel");
    }
}
