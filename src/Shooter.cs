/*
 * Places a shooter at a random x on either side of the row and fires pooled bullets horizontally
 * toward the other side. PreInit creates the pool, and Init positions the shooter and starts the
 * animator after a random delay. MakeBullet takes a bullet from the pool and pushes it. PushAll
 * returns every bullet on Init, Release and ShootSetting.
 */
using UnityEngine;
using YCLib.Patterns;

public class Shooter : BaseBlock
{
    public Transform bullet;
    public BLOCK_KIND kind;
    private ObjectPool<Transform> bullets;
    public Animator myAnim;

    public void PreInit()
    {
        bullets = new ObjectPool<Transform>(bullet, "bullet", transform.parent, 10, 5);
    }

    public override void Init()
    {
        float min = 2;
        // Distance from the centre ranges from 2 units up to 3 units inside the right edge; the
        // left side mirrors it.
        float max = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x - 3;

        min = (float)System.Math.Truncate(min * 100f) * 0.01f;
        max = (float)System.Math.Truncate(max * 100f) * 0.01f;

        if (UnityEngine.Random.Range(0,2) == 0)
        {
            transform.localPosition = new Vector3(UnityEngine.Random.Range(min, max + 0.1f), 0);
            transform.eulerAngles = new Vector3(0, 0, 180);
        }
        else
        {
            transform.localPosition = -new Vector3(UnityEngine.Random.Range(min, max + 0.1f),0);
            transform.eulerAngles = new Vector3(0,0,0);
        }

        bullets.PushAll();
        gameObject.SetActive(true);
        transform.parent.gameObject.SetActive(true);
        myAnim.Play("Stop");
        
        // Delay is 0 to 1.8 seconds in 0.2 steps.
        float time = UnityEngine.Random.Range(0, 10) * 0.2f;
        Invoke("StartShoot", time);
    }

    public void StartShoot()
    {
        myAnim.PlayInFixedTime("Wait");
    }

    public override void Release()
    {
        bullets.PushAll();
        gameObject.SetActive(false);
    }

    public void ShootSetting()
    {
        myAnim.SetInteger("anim", UnityEngine.Random.Range(0, 3));
        bullets.PushAll();
    }

    public void MakeBullet()
    {
        Transform bull = bullets.Pop();

        Rigidbody2D rig = bull.GetComponent<Rigidbody2D>();
        bool isLeft = transform.localPosition.x <= 0 ? true : false;

        // Bullet kind code: N_SHOOTER is 0, N_SHOOTER_STAR is 1 and any other kind is 2.
        int kind = this.kind == BLOCK_KIND.N_SHOOTER ? 0 : this.kind == BLOCK_KIND.N_SHOOTER_STAR ? 1 : 2;

        bull.localPosition = transform.localPosition;
        rig.velocity = Vector2.zero;

        // Force scales with movingSpeed, e.g. a speed of 1.5 gives 750 toward the far side.
        rig.AddForce(new Vector2((isLeft ? 1 : -1) * 500 * blockParent.currentBlockData.movingSpeed, 0));

        bull.GetComponent<Bullet>().Init(isLeft, kind);
        
        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Shoot, 0);
    }
}
