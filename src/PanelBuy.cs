/*
 * Runs the shop panel: tab buttons toggle the rune and gold shops, each buy button sends a fixed
 * product id to GarageInappManager, and the free button opens the free-coin panel. The backdrop
 * slides in and out with tweens on unscaled time, and the locked flag keeps repeated close presses
 * from starting a second exit slide.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelBuy : MonoBehaviour
{
	public GameObject runeShop;
	public GameObject goldShop;
	public float fDown;
	public float fUp;
	private string[] itemNameEN = new string[] { "product1", "product2", "product3", "product4" };
	private string[] priceEN = new string[] { "price1", "price2", "price3", "price4", "price5" };
	private string[] num = new string[] { "num1", "num2", "num3", "num4" };
	private bool locked;
	public GameObject panelFreeCoin;

	// Use this for initialization
	void Start ()
	{
		TDGameManager.getInstance ();
		refreshView ();
	}

	public void OnClose ()
	{
		if (!locked) {
			TDGameManager.getInstance ().playSfx ("menuclose");
			// The lock clears only in disableUpgradePanel, after this one-second slide finishes.
			transform.Find ("bg").DOMoveY (fUp, 1f).SetUpdate (true).OnComplete (disableUpgradePanel);		
			locked = true;			
			TDGameManager.getInstance ().hideBanner (true);
		}
	}

	public void OnRuneShop ()
	{
		runeShop.SetActive (true);
		goldShop.SetActive (false);
	}

	public void OnGoldShop ()
	{
		runeShop.SetActive (false);
		goldShop.SetActive (true);
	}

	public void OnBuy (int n)
	{
		// Buttons 0 to 3 buy the bow packs and 4 to 7 the rune tiers; any other index does
		// nothing.
		switch (n) {
		case 0:
			GarageInappManager.purchase ("bow01000");
			break;
		case 1:
			GarageInappManager.purchase ("bow03000");
			break;
		case 2:
			GarageInappManager.purchase ("bow10000");
			break;
		case 3:
			GarageInappManager.purchase ("bow50000");
			break;
		case 4:
			GarageInappManager.purchase ("runetier1");
			break;
		case 5:
			GarageInappManager.purchase ("runetier2");
			break;
		case 6:
			GarageInappManager.purchase ("runetier3");
			break;
		case 7:
			GarageInappManager.purchase ("runetier4");
			break;
		}
	}

	public void OnFree ()
	{
		TDGameManager.getInstance ().playSfx ("click");
		panelFreeCoin.SetActive (true);
	}

	void refreshView ()
	{
	}

	void disableUpgradePanel ()
	{
		locked = false;
		this.gameObject.SetActive (false);
		GameObject panelUpgrade = GameObject.Find ("PanelUpgrade");
		// GameObject.Find only sees active objects, so the shared GameData lock is released only
		// when no active PanelUpgrade remains.
		if (panelUpgrade == null) {
			GameData.getInstance ().isLock = false;
		}
	}

	void showPanel ()
	{
		GarageInappManager.init ();
		transform.Find ("bg").DOMoveY (fDown, 0.8f).SetEase (Ease.OutBounce).SetUpdate (true);		
	}

	public void buyCash (string strPurchase)
	{
		GarageInappManager.purchase (strPurchase);
	}
}
