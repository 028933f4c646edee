/*
 * Runs three spell slots that share one cooldown length. Start reads each slot's level and the
 * cooldown upgrade, locks any slot with no level, and starts a coroutine that ticks every timer
 * down and redraws each slot's radial fill and countdown text. A click on a slot image calls
 * OnClick, which acts only once that fill has reached zero. It then resets the slot's timer and
 * picks an effect by level: an instant cluster of ice or fire, a timed rain of falling pieces, or
 * a lightning storm. Every effect is cloned from a scene object found by name and placed around
 * the aimer object, so the aimer and the templates must exist when a spell is cast.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class RightSection : MonoBehaviour {

	/// <summary>
	/// Scene object whose position centres every spell; found at the end of Start.
	/// </summary>
	private GameObject aimer;

    /// <summary>
    /// Remaining cooldown of each slot in seconds. They start full, so every slot begins on
    /// cooldown.
    /// </summary>
    private float magicTime1 = 0;
	private float magicTime2 = 0;
	private float magicTime3 = 0;

	 public Image magic1, magic2, magic3;
     public Text magicTXT1, magicTXT2, magicTXT3;

    /// <summary>
    /// Cooldown length shared by all three slots; Start overwrites this default.
    /// </summary>
    private float maxMagic = 100;

    /// <summary>
    /// Number of pieces the next ice rain spawns, one every 0.1 s. OnClick sets it from the skill
    /// table before starting the rain.
    /// </summary>
    private int iceRainTime = 30;
    private int fireRainTime = 30;
    /// <summary>
    /// Strikes left in the current storm. createStorm counts it down to zero, so OnClick reloads it
    /// on each cast.
    /// </summary>
    private int stormTime = 10;

    void Start () {
             int upgradeCnt = GameData.getInstance ().upstates[2, 0];
            maxMagic = 10f;
            // Upgrade levels 1 to 10 shorten the base 10 s by a fraction from the table; a
            // fraction of 0.2 gives 10 - 2 = 8 s. Any other level keeps 10 s.
            if(upgradeCnt>0 && upgradeCnt <=10){
                maxMagic -= maxMagic * Singleton<DBTableManager>.Instance.defineSkills[upgradeCnt].fSkillCoolTimeValue;
            }

    		magicTime1 = maxMagic;
    		magicTime2 = maxMagic;
            magicTime3 = maxMagic;

    		GameData.getInstance ().cMagic1 = GameData.getInstance ().upstates[3, 0];
    		GameData.getInstance ().cMagic2 = GameData.getInstance ().upstates[3, 1];
            GameData.getInstance ().cMagic3 = GameData.getInstance ().upstates[3, 2];

    		GameObject m1 = GameObject.Find("slot1");
    		GameObject m2= GameObject.Find("slot2");
    		GameObject m3= GameObject.Find("slot3");

            // A level of zero or less locks the slot: its lock overlay shows, its text is cleared,
            // and waits never updates its fill.
            if(GameData.getInstance ().cMagic1 <= 0){
                 m1.transform.FindChild("lock").gameObject.SetActive (true);
                 magicTXT1.text = string.Empty;
            }else{
                 m1.transform.FindChild("lock").gameObject.SetActive (false);
            }
            if(GameData.getInstance ().cMagic2 <= 0){
                 m2.transform.FindChild("lock").gameObject.SetActive (true);
                 magicTXT2.text = string.Empty;
            }else{
                 m2.transform.FindChild("lock").gameObject.SetActive (false);
            }
            if(GameData.getInstance ().cMagic3 <= 0){
                 m3.transform.FindChild("lock").gameObject.SetActive (true);
                 magicTXT3.text = string.Empty;
            }else{
                 m3.transform.FindChild("lock").gameObject.SetActive (false);
            }

    		StartCoroutine("waits");

    		aimer = GameObject.Find("aimer");
    }


    /// <summary>
    /// Ticks about every 0.1 s for the whole life of the component and subtracts 0.1 each time, so
    /// the timers count in seconds. With maxMagic at 8, a timer at 4 gives a fill of 0.5. Once a
    /// timer reaches zero or dips just below it, Image clamps the fill to 0, and that is what lets
    /// OnClick proceed.
    /// </summary>
    IEnumerator waits(){
    	while (true) {
			if (magicTime1 > 0) 
                magicTime1 -= 0.1f;
			if (magicTime2 > 0)
                magicTime2 -= 0.1f;
            if (magicTime3 > 0) 
                magicTime3 -= 0.1f;

			if (GameData.getInstance ().cMagic1 > 0) {
                magic1.fillAmount = magicTime1 / maxMagic;
                
                // Shows the remaining seconds rounded by the "#" format, and clears the text once
                // the slot is ready.
                if(magicTime1 <= 0) magicTXT1.text = string.Empty;
                else magicTXT1.text = magicTime1.ToString ("#");
            }
			if (GameData.getInstance ().cMagic2 > 0) {
                magic2.fillAmount = magicTime2 / maxMagic;
                if(magicTime2 <= 0) magicTXT2.text = string.Empty;
                else  magicTXT2.text = magicTime2.ToString ("#");
            }
            if (GameData.getInstance ().cMagic3 > 0) {
                magic3.fillAmount = magicTime3 / maxMagic;
                if(magicTime3 <= 0) magicTXT3.text = string.Empty;
                else  magicTXT3.text = magicTime3.ToString ("#");
            }

    		yield return new WaitForSeconds(0.1f);
    	}
    }
	

	void FixedUpdate () {
		
	}

    /// <summary>
    /// g is the slot's fill image, and the name of its parent selects the slot. Because of the fill
    /// check, clicks during cooldown do nothing.
    /// </summary>
    public void OnClick(Image g){
        if (g.fillAmount > 0)
            return;

        switch(g.transform.parent.name){
            case "slot1":
                if (GameData.getInstance ().cMagic1 >0){
                    magicTime1 = maxMagic;
                    // Levels 1 to 4 drop that many ice pieces at once. Levels 5 to 8 start a rain
                    // whose length comes from the table. Level 9 and above do both, with four
                    // pieces.
                    if(GameData.getInstance ().cMagic1 < 5){
                        createIce2(GameData.getInstance().cMagic1);
                    }else if(GameData.getInstance().cMagic1<9){
                        iceRainTime = Singleton<DBTableManager>.Instance.defineSkills[GameData.getInstance ().cMagic1].nIceMagicTime;
                        StartCoroutine("createIceRain2");
                    }else{
                        createIce2(4);
                        iceRainTime = Singleton<DBTableManager>.Instance.defineSkills[GameData.getInstance ().cMagic1].nIceMagicTime;
                        StartCoroutine("createIceRain2");
                    }
                }
                break;
            case "slot2":
                if (GameData.getInstance ().cMagic2 >0){
                    magicTime2 = maxMagic;
                    if (GameData.getInstance ().cMagic2 < 5){
                        createFire(GameData.getInstance().cMagic2);
                    }else if(GameData.getInstance().cMagic2 <9){
                        // The rain length is read from the table's fire radius field.
                        fireRainTime = Singleton<DBTableManager>.Instance.defineSkills[GameData.getInstance ().cMagic2].nFireMagicRadius;
                        StartCoroutine("createFireRain2");
                    }else{
                        createFire(4);
                        fireRainTime = Singleton<DBTableManager>.Instance.defineSkills[GameData.getInstance ().cMagic2].nFireMagicRadius;
                        StartCoroutine("createFireRain2");
                    }
                }
                break;
            case "slot3":
                if (GameData.getInstance ().cMagic3 >0){
                    magicTime3 = maxMagic;
                    // All three branches do the same thing: the storm length comes from the
                    // table's lightning radius field.
                    if(GameData.getInstance().cMagic3 < 5){
                        stormTime = Singleton<DBTableManager>.Instance.defineSkills[GameData.getInstance ().cMagic3].nLightingMagicRadius;
                        StartCoroutine("createStorm");
                    }else if(GameData.getInstance().cMagic3 <9){
                        stormTime = Singleton<DBTableManager>.Instance.defineSkills[GameData.getInstance ().cMagic3].nLightingMagicRadius;
                        StartCoroutine("createStorm");
                    }else{
                        stormTime = Singleton<DBTableManager>.Instance.defineSkills[GameData.getInstance ().cMagic3].nLightingMagicRadius;
                        StartCoroutine("createStorm");
                    }
                }
                break;
        }
        // Set at once, so a second click before the next tick is ignored. waits overwrites the
        // fill only for unlocked slots, so a locked slot stays at 1 after one click and ignores
        // every later click.
        g.fillAmount = 1;
    }


    void createIce(int iceNum){
        GameObject ticeburg = GameObject.Find("icemagic_1");

        // The first piece lands on the aimer's x, with y capped at -1.
        ticeburg = Instantiate(ticeburg, new Vector3(aimer.transform.position.x, Mathf.Min(aimer.transform.position.y, -1), 0), Quaternion.identity);
        // Lower pieces get a higher sorting order and draw in front: y = -1.5 gives 1000 + 150 =
        // 1150.
        ticeburg.GetComponent<SpriteRenderer>().sortingOrder = 1000 - (int)(ticeburg.transform.position.y*100);
        ticeburg.GetComponent<IceMagic1> ().play();
        // The other iceNum - 1 pieces spread up to 1 unit either side of the aimer, with x capped
        // at 3 and y between -2 and -1. Each is cloned from the previous clone, not from the scene
        // template.
        for(int i=0;i<iceNum-1;i++){
            float xpos = Mathf.Min(aimer.transform.position.x + Random.Range (-1f, 1f), 3);
            ticeburg = Instantiate(ticeburg, new Vector3(xpos, Random.Range (-2f, -1f), 0), Quaternion.identity);
            ticeburg.GetComponent<SpriteRenderer>().sortingOrder = 1000 - (int)(ticeburg.transform.position.y*100);
            ticeburg.GetComponent<IceMagic1> ().play();
        }
    }
    /// <summary>
    /// Same placement as createIce, but the sorting order is left as cloned.
    /// </summary>
    void createIce2(int iceNum){
        GameObject ticeburg = GameObject.Find("icemagic_1");

        ticeburg = Instantiate(ticeburg, new Vector3(aimer.transform.position.x, Mathf.Min(aimer.transform.position.y, -1), 0), Quaternion.identity);

        ticeburg.GetComponent<IceMagic1>().play();
        for(int i=0;i<iceNum-1;i++){
            float xpos = Mathf.Min(aimer.transform.position.x + Random.Range (-1f, 1f), 3);
            ticeburg = Instantiate(ticeburg, new Vector3(xpos, Random.Range (-2f, -1f), 0), Quaternion.identity);

            ticeburg.GetComponent<IceMagic1> ().play();
        }
        
    }
    

    /// <summary>
    /// Spawns iceRainTime pieces 0.1 s apart, so 30 pieces take about 3 s. Each starts up to 2
    /// units left or right of the aimer and up to 2 above it, then slides 2 left and 3 down over
    /// 0.3 s before being told its landing point. Each piece is destroyed 1 s after it spawns in
    /// any case.
    /// </summary>
    IEnumerator createIceRain(){
        for (int i = 0; i < iceRainTime; i++) {
            yield return new WaitForSeconds (0.1f);
            GameObject ticeburg = GameObject.Find ("iceburg_ori");
            ticeburg = Instantiate(ticeburg, aimer.transform.position + new Vector3(Random.Range(-2f, 2f), Random.Range(0f, 2f), 0), Quaternion.identity);
            ticeburg.transform.localEulerAngles = new Vector3(0, 0, -45);
                Destroy(ticeburg, 1f);
            Vector3 desPos = new Vector3(ticeburg.transform.position.x-2, ticeburg.transform.position.y-3, 0);
            ticeburg.transform.DOMove(desPos, 0.3f).OnComplete(()=>{
                iceOnGround(ticeburg,desPos);
                
            });
        }
    }
    void iceOnGround(GameObject ticeBurge ,Vector3 despos){
        ticeBurge.GetComponent<IceBurge>().ground(despos);
    }

    /// <summary>
    /// Same as createIceRain, but without the -45 degree tilt, and the landing goes to IceBurge1.
    /// </summary>
    IEnumerator createIceRain2(){
        for (int i = 0; i < iceRainTime; i++) {
            yield return new WaitForSeconds (0.1f);
            GameObject ticeburg = GameObject.Find ("iceburg_ori");

            ticeburg = Instantiate(ticeburg, aimer.transform.position + new Vector3(Random.Range(-2f, 2f), Random.Range(0f, 2f), 0), Quaternion.identity);
            Destroy(ticeburg, 1f);
            Vector3 desPos = new Vector3(ticeburg.transform.position.x-2, ticeburg.transform.position.y-3, 0);
            ticeburg.transform.DOMove(desPos, 0.3f).OnComplete(()=>{
                iceOnGround2(ticeburg,desPos);
                
            });
        }
    }
    void iceOnGround2(GameObject ticeBurge ,Vector3 despos){
        ticeBurge.GetComponent<IceBurge1>().ground(despos);
    }

    /// <summary>
    /// The first fireball sits exactly on the aimer; the others use the same spread as the ice
    /// pieces.
    /// </summary>
    void createFire(int fireNum){
        GameObject tfireball = GameObject.Find("magic_fire1");

        tfireball = Instantiate(tfireball, aimer.transform.position, Quaternion.identity);
        
        tfireball.GetComponent<FireMagic> ().play();

        for(int i=0;i<fireNum-1;i++){
           float xpos = Mathf.Min(aimer.transform.position.x + Random.Range (-1f, 1f), 3);
            tfireball = Instantiate(tfireball, new Vector3(xpos, Random.Range (-2f, -1f), 0), Quaternion.identity);
            tfireball.GetComponent<FireMagic> ().play();
        }
    }

    IEnumerator createFireRain2(){
        for (int i = 0; i < fireRainTime; i++) {
            yield return new WaitForSeconds (0.1f);
            GameObject tfireball = GameObject.Find ("magic_fireball");
            tfireball = Instantiate(tfireball, aimer.transform.position + new Vector3(Random.Range(-2f, 2f), Random.Range(0f, 2f), 0), Quaternion.identity);
                
            // The tween's target is the ball's own position, so this only waits 0.3 s before
            // grounding it. No timed Destroy is set for these balls here.
            tfireball.transform.DOMove(tfireball.transform.position, 0.3f).OnComplete(()=>{
                fireOnGround2(tfireball);
                
            });
        }
    }
    void fireOnGround2(GameObject tfireball){
        tfireball.GetComponent<FireBall1>().ground();
    }

  
    /// <summary>
    /// Same layout and sorting as createIce, using the thunder template.
    /// </summary>
    void createThunder(int thunderNum){
        GameObject tthunderball = GameObject.Find("magic_thunder");

        tthunderball = Instantiate(tthunderball, new Vector3(aimer.transform.position.x, Mathf.Min(aimer.transform.position.y, -1), 0), Quaternion.identity);
        tthunderball.GetComponent<SpriteRenderer>().sortingOrder = 1000 - (int)(tthunderball.transform.position.y*100);
        tthunderball.GetComponent<ThunderMagic> ().play();

        for(int i=0;i<thunderNum-1;i++){
           float xpos = Mathf.Min(aimer.transform.position.x + Random.Range (-1f, 1f), 3);
            tthunderball = Instantiate(tthunderball, new Vector3(xpos, Random.Range (-2f, -1f), 0), Quaternion.identity);
            tthunderball.GetComponent<SpriteRenderer>().sortingOrder = 1000 - (int)(tthunderball.transform.position.y*100);
            tthunderball.GetComponent<ThunderMagic> ().play();
        }
    }

    void createThunder2(int thunderNum){
        GameObject tthunderball = GameObject.Find("magic_thunder");

        tthunderball = Instantiate(tthunderball, new Vector3(aimer.transform.position.x, Mathf.Min(aimer.transform.position.y, -1), 0), Quaternion.identity);

        tthunderball.GetComponent<ThunderMagic> ().play();
        for(int i=0;i<thunderNum-1;i++){
            // The extra bolts scatter up to 1.5 units sideways and 0.5 up or down around the aimer
            // itself, with no cap on y.
            tthunderball = Instantiate(tthunderball, aimer.transform.position + new Vector3(Random.Range(-1.5f, 1.5f), Random.Range(-0.5f, 0.5f), 0), Quaternion.identity);
            tthunderball.GetComponent<ThunderMagic> ().play();
        }
    }
    

    /// <summary>
    /// Fires one strike every 0.3 s until stormTime runs out, so 10 strikes take about 3 s. Every
    /// strike but the last lands at a random x within 2 units of the aimer and a y between -3 and
    /// -1. The final one hits the aimer's exact position.
    /// </summary>
    IEnumerator createStorm(){
        while(stormTime>0){
            yield return new WaitForSeconds (0.3f);
            GameObject tthunderball = GameObject.Find ("magic_storm");

            if(stormTime == 1){
                tthunderball = Instantiate(tthunderball, aimer.transform.position, Quaternion.identity);
            }else{
                tthunderball = Instantiate(tthunderball, new Vector3(aimer.transform.position.x + Random.Range(-2f, 2f), Random.Range(-3f, -1f), 0), Quaternion.identity);
            }
            tthunderball.GetComponent<ThunderStorm>().play();
            Destroy (tthunderball,1f);

            stormTime--;
        }
    }
}
