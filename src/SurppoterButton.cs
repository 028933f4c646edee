/*
 * Runs one supporter's summon button. It reads the saved level and takes cooldown and price from
 * the upgrade table, then counts the cooldown down every 0.2 s while target is empty and gold
 * covers the price. On press it spends gold and asks LevelGenerator for the unit.
 */
using UnityEngine;
using UnityEngine.UI;

public class SurppoterButton : MonoBehaviour {

	public	int		nIndex;

	public	float	fTime;
	float fMaxTime;

	public	Image coolTimeGaugeImage;
	public	Text coolTimeText;
	public	GameObject	target;
	public	GameObject	objLock;

	public	Text	priceText;

	DefineSurppoterUpgrade	heroInfo;

	void Start()
	{       
        // nIndex 1002 reads the key Hero3_Level and, for levels 1 to 10, column 2 of that level's
        // table; higher levels are capped at 10.
        int level = PlayerPrefs.GetInt("Hero" + (nIndex-1000+1) + "_Level", 0);
        if (level > 10)
            level = 10;

        if (level > 0)
        {
            this.heroInfo = Singleton<DBTableManager>.Instance.defineSurppoterUpgrades[level][nIndex - 1000];
            fMaxTime = this.heroInfo.nRegenCoolTime;
        } else {
            fMaxTime = 0;
        }

		fTime = fMaxTime;
		Debug.Log ("SurppoterButton nIndex=" + (nIndex-1000+1) +" nLevel=" + level);
        if (level > 0)
        {
            InvokeRepeating("UpdateSuppoterButton", 0.0f, 0.2f);
        } else {
            // At level 0 there is no heroInfo, so no countdown runs and CreateSuppoter refuses.
            this.coolTimeText.gameObject.SetActive(false);
			objLock.SetActive(true);
		}

		if (this.heroInfo != null) {
			priceText.text = "x"+this.heroInfo.nRegenPrice;
		}
	}

	void UpdateSuppoterButton(){
        if (this.heroInfo == null)
        {
			return;
		}	
	
		if (GameData.getInstance () == null) {
			return;
		}
		
		if (target!=null || this.heroInfo.nRegenPrice > GameData.getInstance ().gold) {
			fTime = fMaxTime;
			coolTimeText.text = string.Empty;
			coolTimeGaugeImage.fillAmount = 1;
			priceText.transform.parent.gameObject.SetActive (false);
		} else {
			// Steps match the 0.2 s repeat, so fMaxTime 3 takes 15 ticks. Clamping to 0 lets the
			// equality test fire, and 2.6 displays as 2.
			fTime -= 0.2f;
			if (fTime < 0) {
				fTime = 0;
			}

			if (fTime == 0) {
				coolTimeGaugeImage.fillAmount = 0;
				coolTimeText.text = string.Empty;
				priceText.transform.parent.gameObject.SetActive (true);
			} else {
				coolTimeGaugeImage.fillAmount = fTime / fMaxTime;
				coolTimeText.text = ((int)fTime).ToString ();	
				priceText.transform.parent.gameObject.SetActive (false);
			}
		}			
	}

	public	void	CreateSuppoter()
	{	
        if (fTime <= 0 && this.heroInfo != null && PlayerPrefs.GetInt("Hero" + (nIndex - 1000 + 1) + "_Level", 0) > 0 && this.heroInfo.nRegenPrice <= GameData.getInstance().gold) {
			GameData.getInstance().gold -= this.heroInfo.nRegenPrice;
			// Gold is saved at once, and the cooldown restarts while the new unit is held in
			// target.
			PlayerPrefs.SetInt("gold", GameData.getInstance().gold);
			fTime = fMaxTime;
			target = LevelGenerator.Instance.createSuppoter (nIndex);
		}
	}
}
