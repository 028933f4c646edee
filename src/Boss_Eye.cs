/*
 * A boss enemy that switches between special phases picked at random: summoning smaller eyes, or
 * growing and rushing. attackEX arms the boss once a target exists, and from then on otherUpdate
 * calls playSepcial every frame. A new phase starts only while bossState is 0, and replaySepcial
 * and cureDie set it back to 0. ChangeColor tints the sprite for each phase and keeps only one
 * color tween alive at a time. On death the tween chain ends in dead, which deals a large hit to
 * every enemy-tagged object and sends gameWin.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public partial class Boss_Eye : EnemyBase
{
    GameObject smallBall;
    GameObject particleHeal;
    bool ready2attack = false;
    int nSapwn = 0;

    float chp; // 当前HP

    // 1为狂暴，2为恢复，3为召唤
    int bossState = 0;

    int spawnStunHp = 100;
    protected override void initOther(DefineMonster _info)
    {
        base.initOther(_info);

        detectDis = 7;
        attackSFX = "";
        tag = "enemy";
        
        startMove();

		#region 特殊能力创建
		
		nSapwn = 0;

		#endregion 特殊能力创建 end
        maxHp = hp;

        
        smallBall = GameObject.Find("small_eye");
        particleHeal = GameObject.Find("healparticle");

        // The boss always starts at this fixed position, whatever position it was spawned at.
        transform.position =  new Vector3(7, -1.25f, 0f);

    }

    public void attackEX()
    {
        // Without a target the boss never enters its phase loop, and rushHurt sends its damage to
        // cEnemy.
        if (cEnemy != null)
        {
            ready2attack = true;
        }
    }

    public override void dieAnimEX()
    {
        Sequence mySequence = DOTween.Sequence();
        transform.DOMoveY(this.transform.position.y - 1, 0.5f).SetEase(Ease.OutBounce);
        transform.DORotate(new Vector3(0, 0, 180), 0.2f, true).OnComplete(dead);

        mySequence.Append(transform.DOScaleY(transform.localScale.y * 1.3f, 0.2f));
        mySequence.Append(transform.DOScaleY(transform.localScale.y * 1f, 0.2f));
        mySequence.Play();
    }

    void dead()
    {
        GameObject[] temps = GameObject.FindGameObjectsWithTag("enemy");
        foreach (GameObject temp in temps)
        {
            temp.SendMessage("hurt", 9999);
        }
        print("win");
        GameObject.Find("wallhitarea").SendMessage("gameWin");
        GetComponent<SpriteRenderer>().DOFade(0, 1f);
        StopAllCoroutines();
    }

    void playSepcial()
    {
        if (isDead) return;

        if (bossState == 0)
        {
            // Integer Random.Range excludes the upper bound, so the roll is only ever 1 or 2 and
            // the default case never runs.
            int trndState = Random.Range(1, 3);
            Debug.Log("Boss_Eye.cs 68 trndState=" + trndState);

            switch (trndState)
            {
                case 1:
                    {
                        ChangeColor(new Color(0.6f, 1f, 1f), 1f);
                        
						nSapwn = 0;
						chp = hp;
						mode1 = 22;
                        StartCoroutine("spawnNew");
                        StopCoroutine ("rest");
                        
						
						// Setting bossState here keeps playSepcial from choosing another phase
						// until something resets it to 0.
						bossState = trndState;
                    }
                    break;
                case 2:
                    {
						chp = hp;
						growRush();
						mode1 = 11;
						bossState = trndState;
						
                        StopCoroutine("spawnNew");
                        StopCoroutine("rest");
                    }
                    break;
                default:
                    break;
            }
        }
    }

	void createCure ()
	{
        ChangeColor(Color.white, 1f);
        cure_eyesmall = Instantiate(smallBall,this.transform.position + new Vector3(-1.2f,0),Quaternion.identity);
		cure_eyesmall.SetActive(true);
		cure_eyesmall.transform.localScale = new Vector3(-1f*cure_eyesmall.transform.localScale.x,cure_eyesmall.transform.localScale.y,1);
		cure_eyesmall.name = "cureEye";
		cure_eyesmall.tag = "enemy";
		
		healLaser = GameObject.Find("laser");
		healLaser = Instantiate(healLaser, this.transform.position + new Vector3(-0.7f, 0),Quaternion.identity);
		particleHeal.transform.position = this.transform.position + new Vector3(0, 0.1f);
		healLaser.transform.parent = cure_eyesmall.transform;
	}
	
	void rush ()
	{
		canAttack = false;
		Sequence mySequence = DOTween.Sequence();
		mySequence.Append (this.transform.DOMoveX (-4, 0.3f).OnComplete (rushHurt));
		// The return target is the x captured when the sequence is built, so the boss comes back
		// to the spot where the dash began.
		mySequence.Append (this.transform.DOMoveX (this.transform.position.x, 3.0f));
		mySequence.Append (this.transform.DOScale (new Vector3 (1.95f, 1.94f, 1), 1));
		ChangeColor (Color.white, 1f);
		// canAttack stays false through the dash, the return and the rescale, and comes back only
		// when replaySepcial runs at the end.
		mySequence.OnComplete (replaySepcial);
		mySequence.Play ();
	}

    void rushHurt()
    {
        TDGameManager.getInstance().playSfx("hithard");
        float[] cHurtInfo = new float[3] { damage, transform.position.x, transform.position.y };
        cEnemy.SendMessage ("hurt", cHurtInfo, SendMessageOptions.DontRequireReceiver);
        TDGameManager.getInstance().playSfx(attackSFX);
    }
	
	IEnumerator waits(){
		yield return new WaitForSeconds(1f);
		bossState = 0;
	}

    IEnumerator spawnNew()
    {
        // Spawns one small eye every 5 seconds, ten in all, unless a switch to phase 2 or dead
        // stops the coroutine first.
        while (nSapwn < 10)
        {
            yield return new WaitForSeconds(5f);
            
			nSapwn++;
            // Small eyes use the monster row ten above this boss's own index; for example, nIndex
            // 5 reads defineMonsters[15].
            int _index = nIndex + 10;

            GameObject teyesmall = Instantiate(smallBall, this.transform.position + new Vector3(-0.3f, Random.Range(-0.5f, 0.5f)), Quaternion.identity);
            teyesmall.SetActive(true);
            
            teyesmall.GetComponent<EnemyBase>().nIndex = _index;
            teyesmall.SendMessage("setInfo", Singleton<DBTableManager>.Instance.defineMonsters[_index]);
            teyesmall.SendMessage("startMove");
        }
    }

    IEnumerator rest()
    {
        yield return new WaitForSeconds(Random.Range(1, 3));
        bossState = 0;
    }

	void cureDie(){
        if (particleHeal != null)
        {
            // Moving the particles to x = 10 parks them off the play area instead of destroying
            // the scene object found in initOther.
            particleHeal.transform.position = new Vector3(10, 0, 0);
        }
        if (healLaser != null)
        {
            Destroy(healLaser);
        }
        colorChanger.Kill();
        // The end of the phase is tied to the fade back to white, so bossState returns to 0 about
        // one second after this call.
        colorChanger = sp.DOColor(Color.white, 1f).OnComplete(replaySepcial);
	}

    protected override void otherUpdate()
    {
        base.otherUpdate();
        if (ready2attack)
        {
            playSepcial();
        }

        if (bossState == 1)
        {
        }
        else if (bossState == 2)
        {
        }
    }

	void replaySepcial(){
		bossState = 0;
		canAttack = true;
	}

    Tweener colorChanger;
    GameObject cure_eyesmall;
    GameObject healLaser;

	Tweener grower;

    void ChangeColor(Color color, float time)
    {
        // Killing the previous tween first stops two color tweens from fighting over the sprite.
        if (colorChanger != null)
        {
            colorChanger.Kill();
        }
        colorChanger = sp.DOColor(color, time);
    }
}
