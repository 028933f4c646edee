/*
 * On the level-menu scene, rescales the level map for displays narrower than 1.75:1; the map music
 * then starts whatever the scene.
 */
using UnityEngine;
using DG.Tweening;

public class MainCamera : MonoBehaviour
{
	public float Size;
	
	private GameObject levelmap;
	
	void Start ()
	{
		switch (Application.loadedLevelName) {
			
	case "LevelMenu":
			levelmap = GameObject.Find ("levelmap");
			float ratio = (float)Screen.currentResolution.width / (float)Screen.currentResolution.height;
			// A 1920x1080 display gives about 1.78 and keeps its scale; 1024x768 gives 1.33 and is
			// rescaled.
			if (ratio < 1.75f) {
				levelmap.transform.localScale = new Vector3 (2.812f, 2.97f, 1f);
			}
			break;
		}
		
		MusicManager.instance.PlayBGM ("map");
	}
	
	void Update ()
	{
		
	}
}
