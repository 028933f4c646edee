/*
 * Enemy that stops at x = -6. After attackEX's pulsing tween, it removes itself, deducts its hp
 * from the shared enemy HP and, unless already dead, explodes on nearby Player-tagged colliders.
 */
using UnityEngine;
using DG.Tweening;
using Run;

public class Exploder : EnemyBase
{
    protected override void initOther(DefineMonster _info)
    {

        base.initOther(_info);
        mode1 = 1;
        attackSFX = "";



    }
    private void Update()
    {
        // Clamps x so the enemy waits at -6 instead of moving further left.
        if (transform.position.x < -6)
        {
            transform.position = new Vector3(-6, transform.position.y, transform.position.z);
        }
    }
    public void attackEX()
    {
        Sequence s = DOTween.Sequence();
        s.Append(transform.DOScaleX(2.3f, 0.1f));
        s.Append(transform.DOScaleX(1.5f, 0.1f));
        // Each loop is two 0.1 s steps, so 8 loops take 1.6 s before destroyed runs.
        s.SetLoops(8).OnComplete(destroyed);
        s.Play();
    }
    void destroyed()
    {

        GameData.getInstance().enemyHP -= hp;
        // Destroy takes effect at the end of the frame, so the rest of this method still runs.
        GameObject.Destroy(this.gameObject);
        GameObject.Find("wallhitarea").SendMessage("checkwin");
        if (shadowsp != null)
        {
            shadowsp.enabled = false;
        }
        if (isDead) return;

        GameObject ex = GameObject.Find("explosion");
        ex = GameObject.Instantiate(ex, transform.position, Quaternion.identity);
        Destroy(ex, 1f);
        isOver = true;
        // The corners span an area 0.4 units wide and 0.2 tall, centred on the enemy.
        Collider2D[] c = Physics2D.OverlapAreaAll(new Vector2(transform.position.x - 0.2f, transform.position.y + 0.1f), new Vector2(transform.position.x + 0.2f, transform.position.y - 0.1f));
        TDGameManager.getInstance().playSfx("explosion");
        foreach (Collider2D co in c)
        {
            if (co != null)
            {
                if (co.gameObject.tag == "Player")
                {
                    // The payload order is damage, then the blast's x and y.
                    float[] floats = { damage, transform.position.x, transform.position.y };
                    GameObject.Find("wallhitarea").SendMessage("hurt", floats, SendMessageOptions.DontRequireReceiver);
                    TDGameManager.getInstance().playSfx("explosion");
                }
            }
        }
    }
    
}
