// Stand-in for the AdMob banner component of the ads plug-in (no ad service here): nothing is shown;
// it only keeps whether the banner would be visible.
using UnityEngine;

public class AndroidAdMobBanner : MonoBehaviour
{
	public bool IsVisible { get; private set; }

	public void ShowBanner()
	{
		IsVisible = true;
	}

	public void HideBanner()
	{
		IsVisible = false;
	}
}
