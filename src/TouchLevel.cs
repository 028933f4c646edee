/*
 * Turns a map marker into a stage button. A released touch must hit this object while GameData is
 * not locked. When it does, the marker plays a click and pulses to double size and back. After the
 * pulse it checks progress for the stage named by the object and asks UICAM to fade into that
 * stage's scene. The enable, disable and destroy hooks only call an empty unsubscribe method.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class TouchLevel : MonoBehaviour {

    private TextMesh textMesh;
    private Color startColor;

    void OnEnable()
    {
      
    }


    void OnDisable()
    {
        UnsubscribeEvent();

    }

    void OnDestroy()
    {
        UnsubscribeEvent();
    }

    void UnsubscribeEvent()
    {
    }

    private Vector3 touchPosWorld;
    /// <summary>
    /// Set while a pulse runs, so repeated taps do not start a second pulse or a second scene load.
    /// </summary>
    private bool pulsing;

    void Start () { }
    private TouchPhase touchPhase = TouchPhase.Ended;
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
        if (GameData.getInstance().isLock) return;
        if (touchedObject == gameObject && !pulsing)
        {
            pulsing = true;
            var sequence = DOTween.Sequence();
            var startScale = gameObject.transform.localScale;
            sequence.Append(gameObject.transform.DOScale(new Vector3(startScale.x * 2f, startScale.y * 2f, startScale.z * 2f), 0.3f));
            // The target scale is read now, before the first tween has changed it, so this step
            // returns to the starting size.
            sequence.Append(gameObject.transform.DOScale(transform.localScale, 0.3f));
            
            sequence.OnComplete(() =>
            {
                pulsing = false;
                loadGame(touchedObject);
            });
            sequence.Play();
            MusicManager.instance.PlaySFX("Click");
        }
    }

    void loadGame(GameObject touchedObject)
    {
        // Object names are expected as prefix_number; a name without an underscore or with a
        // non-numeric second part makes parts[1] or int.Parse throw.
        var parts = touchedObject.name.Split('_');
        print(parts);
        if (parts[0] == "roadmark")
        {
            // For roadmark_3, cLevel becomes 3, and the stage opens only if levelPassed is at
            // least 3.
            GameData.getInstance().cLevel = int.Parse(parts[1]);
            if (GameData.getInstance().levelPassed >= GameData.getInstance().cLevel)
            {
                var LocationId = touchedObject.name;
                // The scene name is looked up by the full object name, with carriage returns
                // stripped.
                var mapInfo =Singleton<DBTableManager>.Instance.defineStageIcons[LocationId];
                var strscene = mapInfo.sceneName.Replace("\r", string.Empty);
                MusicManager.instance.PlaySFX("stage_select");
                GameData.getInstance().strPrevScene = SceneManager.GetActiveScene().name;
                GameObject.Find("UICAM").SendMessage("fadeIn", strscene);    
            }
        }
        else if (parts[0] == "rescue")
        {
            // Rescue stages count from 1, so rescue_4 needs nLevelReached2 of at least 3; while
            // the value is still -1 it is loaded from PlayerPrefs, defaulting to 1.
            int checkScene = int.Parse(parts[1]) - 1;
            if (GameData.getInstance().nLevelReached2 == -1) GameData.getInstance().nLevelReached2 = PlayerPrefs.GetInt(GlobalValue.levelReached2, 1);

            if (GameData.getInstance().nLevelReached2 >= checkScene)
            {
                var LocationId = touchedObject.name;
                var mapInfo = Singleton<DBTableManager>.Instance.defineStageIcons[LocationId];
                var strscene = mapInfo.sceneName.Replace("\r", string.Empty);
                MusicManager.instance.PlaySFX("stage_select");
                GameData.getInstance().strPrevScene = SceneManager.GetActiveScene().name;
                TDGameManager.instance.stopBGMusic();
                GameObject.Find("UICAM").SendMessage("fadeIn", strscene);
            }
        }
    }
}
