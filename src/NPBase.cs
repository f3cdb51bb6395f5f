/*
 * Places a platform-like block of the row's length inside the screen and, when its moving speed is
 * positive, slides it back and forth between two random x targets at constant speed. Init computes
 * the targets and starts a DOTween move whose completion calls NextIndex, which picks the next
 * target and chains another move. Release kills the tween to end the chain.
 */
using DG.Tweening;
using UnityEngine;

public class NPBase : BaseBlock
{
    [SerializeField]
    private BLOCK_KIND kind;
    [SerializeField]
    private float[] target;

    private bool isLeft;
    private int targetIndex;
    private bool isIndexBack;
    private float preX;
    private float movingSpeed;
    private float length;
    private float minLength;
    private BoxCollider2D myBox;

    public override void Init()
    {
        length = blockParent.currentBlockData.length;

        // Bounds keep a 2-unit margin plus half the length from each screen edge; e.g. left edge
        // -5.6 and length 2 give minPos -2.6.
        float minPos = Camera.main.ScreenToWorldPoint(new Vector3(0, 0)).x + 2 + length * 0.5f;
        float maxPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x - 2 - length * 0.5f;

        movingSpeed = blockParent.currentBlockData.movingSpeed;
        minLength = 2;

        if(myBox == null)
        {
            myBox = GetComponent<BoxCollider2D>();
        }

        if (movingSpeed > 0)
        {
            // Truncates to two decimals toward zero, e.g. -2.637 becomes -2.63.
            minPos = (float)System.Math.Truncate(minPos * 100) * 0.01f;
            maxPos = (float)System.Math.Truncate(maxPos * 100) * 0.01f;

            isLeft = UnityEngine.Random.Range(0, 2) == 0 ? true : false;

            if(isLeft)
            {
                target[0] = UnityEngine.Random.Range(minPos, 0);
                // The second target lies a random distance in the x..y range of ReturnMovingLength
                // to the right, clamped to maxPos.
                target[1] = UnityEngine.Random.Range(target[0] + ReturnMovingLength().x, target[0] + ReturnMovingLength().y);

                if(target[1] >= maxPos)
                {
                    target[1] = maxPos;
                }
            }
            else if (!isLeft)
            {
                target[0] = UnityEngine.Random.Range(0, maxPos);
                target[1] = UnityEngine.Random.Range(target[0] - ReturnMovingLength().y, target[0] - ReturnMovingLength().x);

                if(target[1] <= minPos)
                {
                    target[1] = minPos;
                }
            }

            transform.localPosition = new Vector3(target[0], 0);

            targetIndex = 1;

            // Duration is distance over speed, so the block travels at movingSpeed units per
            // second.
            transform.DOMoveX(target[targetIndex], ReturnLength() / movingSpeed)
               .SetEase(Ease.Linear)
               .OnComplete(delegate ()
               {
                   NextIndex();
               });
        }
        else
        {
            transform.localPosition = new Vector3(UnityEngine.Random.Range(minPos, maxPos), 0);
        }

        if (kind == BLOCK_KIND.N_NORMAL)
        {
            // The sprite is drawn wider than the collider; other kinds keep their authored sizes.
            sprite[0].size = new Vector2(length + 0.6f, 1.31f);
            myBox.size = new Vector2(length, 0.75f);
        }
        else if (kind == BLOCK_KIND.N_SHORT)
        {
            sprite[0].size = new Vector2(length + 0.9f, 1.625f);
            myBox.size = new Vector2(length, 0.75f);
        }
        
        gameObject.SetActive(true);
    }

    public override void Release()
    {
        gameObject.SetActive(false);
        transform.DOKill();
    }

    public float ReturnLength()
    {
        if(movingSpeed <= 0)
        {
            return myBox.size.x + 2;
        }

        // Rounds the distance up to a tenth: 3.87 gives ceil(38.7) = 39, so 3.9.
        float currentLength = Mathf.Abs(target[0] - target[1]);

        return Mathf.Ceil(currentLength * 10) * 0.1f;
    }

    private void NextIndex()
    {
        // Ping-pongs through target: with two entries, index 1 goes back to 0, then forward to 1,
        // and so on.
        if (!isIndexBack)
        {
            if (targetIndex == target.Length - 1)
            {
                isIndexBack = true;
                targetIndex--;
            }
            else
            {
                targetIndex++;
            }
        }
        else
        {
            if (targetIndex == 0)
            {
                isIndexBack = false;
                targetIndex++;
            }
            else
            {
                targetIndex--;
            }
        }
        transform.DOMoveX(target[targetIndex], ReturnLength() / movingSpeed)
            .SetEase(Ease.Linear)
            .OnComplete(delegate ()
            {
                NextIndex();
            });
    }
}
