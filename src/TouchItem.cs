/*
 * Makes a world sprite react to a tap. Each frame it raycasts from a released touch, and it acts
 * only when the hit object is this one. Only an object named potion has an effect: it restores
 * life and then removes itself. A potion that is never tapped fades out and is destroyed after ten
 * seconds.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class TouchItem : MonoBehaviour {

    private TextMesh textMesh;
    private Color startColor;
    /// <summary>
    /// Only releases count as taps, since Update compares the first touch's phase with Ended.
    /// </summary>
    private TouchPhase touchPhase = TouchPhase.Ended;
  
    private Vector3 touchPosWorld;

    void Start ()
    {
        if (name == "potion")
        {
            StartCoroutine("fade");
        }
    }
    void Update ()
    {
        if (InputHelper.GetTouches().Count > 0)
        {
            if (InputHelper.GetTouches()[0].phase == touchPhase)
            {
                touchPosWorld = Camera.main.ScreenToWorldPoint(InputHelper.GetTouches()[0].position);
                Vector2 touchPosWorld2D = new Vector2(touchPosWorld.x, touchPosWorld.y);
                RaycastHit2D hitInformation = Physics2D.Raycast(touchPosWorld2D, Camera.main.transform.forward);
                if (hitInformation.collider != null)
                {
                    GameObject touchedObject = hitInformation.transform.gameObject;
                    On_TouchStart(touchedObject);
                }
            }
        }
    }
    void On_TouchStart(GameObject touchedObject)
    {
        if (touchedObject == gameObject)
        {
            switch (name)
            {
                case "potion":
                    // Heals 300 plus 50 per level, so at myLevel 4 life rises by 500, then is
                    // capped at maxLife.
                    GameData.getInstance().life += 300 + GameData.getInstance().myLevel * 50;
                    if (GameData.getInstance().life > GameData.getInstance().maxLife)
                    {
                        GameData.getInstance().life = GameData.getInstance().maxLife;
                    }
                    TDGameManager.getInstance().playSfx("usepotion");

                    GameObject.Find("wallhitarea").SendMessage("refreshHp");
                    
                    Destroy(gameObject);
                    break;
            }
        }
    }
    IEnumerator fade()
    {
        // Waits 10 seconds, then fades alpha to 0 over 1 second before destroying the object.
        yield return new WaitForSeconds(10);
        GetComponent<SpriteRenderer>().DOFade(0,1).OnComplete(() =>
        {
            Destroy(this.gameObject);
        });

    }
}
