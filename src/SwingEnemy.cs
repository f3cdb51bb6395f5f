/*
 * Places a swinging enemy at a random x and swings its first swing object between +80 and -80
 * degrees forever. Init starts from a random angle, waits up to 0.5 seconds, swings to +80 and
 * hands off to Rolling. Rolling flips isLeft and chains the opposite swing on each completion.
 * Release kills the tween and resets the rotation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;

public class SwingEnemy : BaseBlock
{
    public float rollingSpeed;
    public Transform[] swingObj;
    public Sprite[] _sprite;
    public BLOCK_KIND kind;
    
    private float angle;
    private bool isLeft;

    public override void Init()
    {
        float minPos = Camera.main.ScreenToWorldPoint(new Vector3(0, 0)).x + 3;
        float maxPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x - 3;

        float time = UnityEngine.Random.Range(1, 6);

        // False here makes the first Rolling call swing toward -80.
        isLeft = false;

        angle = 80;

        rollingSpeed = blockParent.currentBlockData.rotateSpeed;

        minPos = (float)System.Math.Truncate(minPos * 100) * 0.01f;
        maxPos = (float)System.Math.Truncate(maxPos * 100) * 0.01f;

        transform.localPosition = new Vector3( UnityEngine.Random.Range(minPos, maxPos + 0.1f), 0);

        // Integer Range gives a start angle from -80 to 79.
        swingObj[0].localEulerAngles = new Vector3(0,0,UnityEngine.Random.Range(-80,80));

        gameObject.SetActive(true);
        swingObj[0].gameObject.SetActive(true);

        if(kind == BLOCK_KIND.N_SWING || kind == BLOCK_KIND.N_SWING_CHAIN)
        {
            // The swing sprite is chosen per background index, so _sprite needs an entry for each.
            swingObj[0].GetComponent<SpriteRenderer>().sprite = _sprite[CameMove.currentBackgroundIndex];
        }

        // Each swing takes 1 / rollingSpeed seconds, e.g. 0.5 s at a speed of 2, whatever the
        // start angle.
        swingObj[0].DORotate(new Vector3(0, 0, angle), 1 / rollingSpeed)
                    .SetDelay(UnityEngine.Random.Range(0, 0.5f))
                    .OnComplete(delegate ()
                    {
                        Rolling(swingObj[0]);
                    });
        
    }

    public override void Release()
    {
        gameObject.SetActive(false);
        swingObj[0].gameObject.SetActive(false);

        swingObj[0].DOKill(false);

        swingObj[0].rotation = Quaternion.identity;
    }

    public void Rolling(Transform obj)
    {
        if(isLeft)
        {
            isLeft = false;

            obj.DORotate(new Vector3(0, 0, angle), 1 / rollingSpeed)
                   .OnComplete(delegate () {
                       Rolling(obj);
                   });
        }
        else if(!isLeft)
        {
            isLeft = true;

            obj.DORotate(new Vector3(0, 0, -angle), 1 / rollingSpeed)
           .OnComplete(delegate () {
               Rolling(obj);
           });
        }
    }
}
