/*
 * Fades a full-screen black Image: fadeOut clears it from opaque, then hides the panel and
 * restores time scale; fadeIn darkens it and, given a scene name, loads that scene once opaque.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelFade : MonoBehaviour
{
	private Image image;
	private Tweener fadeTween;
	private string cScene = string.Empty;

	void Start ()
	{
	}

	public void fadeOut ()
	{
		// Killing the running tween first stops an earlier fade's completion callback from firing
		// mid-fade.
		fadeTween.Kill ();
		image = GetComponent<Image> ();
		image.color = new Color (0, 0, 0, 1);
		fadeTween = image.DOFade (0f, 1f).OnComplete (fadeOutover).SetUpdate (true);
	}

	public void fadeIn (string Cname = "")
	{
		fadeTween.Kill ();
		image = GetComponent<Image> ();
		cScene = Cname;
		image.color = new Color (0, 0, 0, 0);
		fadeTween = image.DOFade (1f, 1f).OnComplete (fadeInover).SetUpdate (true);
	}

	void fadeOutover ()
	{
		gameObject.SetActive (false);
		Time.timeScale = 1;
	}

	void fadeInover ()
	{
		if (cScene != string.Empty) {			
			Time.timeScale = 1f;
			Application.LoadLevel (cScene);
		}
	}

	void Update ()
	{
	}
}
