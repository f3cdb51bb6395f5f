/*
 * Shows the needle variant matching the row's length and slides it endlessly between two random x
 * targets. Init hides every variant, enables needleList[length - 1], picks the targets and starts
 * the NextIndex tween chain. It then switches that variant's animator from state 1 to NeedleAnim.
 * Release kills the tween so the chain stops.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class NeedleBlock : BaseBlock
{
    public List<GameObject> needleList;
    [SerializeField]
    private float[] target;
    private float movingSpeed;
    private bool isLeft;
    private int targetIndex;
    private bool isIndexBack;
    private int length;

    public override void Init()
    {
        // Length is truncated to an int and used as a 1-based index, so it must lie between 1 and
        // needleList.Count.
        length = (int)blockParent.currentBlockData.length;

        float minPos = Camera.main.ScreenToWorldPoint(new Vector3(0, 0)).x + 2f + length * 0.5f;
        float maxPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x - 2f - length * 0.5f;

        movingSpeed = blockParent.currentBlockData.movingSpeed;

        for(int i = 0 ; i < needleList.Count;i++)
        {
            needleList[i].SetActive(false);
        }

        needleList[length - 1].SetActive(true);

        targetIndex = 0;
        // With index 0 and isIndexBack true, the first NextIndex call flips forward and moves
        // toward target[1].
        isIndexBack = true;

        minPos = (float)System.Math.Truncate(minPos * 100) * 0.01f;
        maxPos = (float)System.Math.Truncate(maxPos * 100) * 0.01f;

        isLeft = UnityEngine.Random.Range(0, 2) == 0 ? true : false;

        if (isLeft)
        {
            target[0] = UnityEngine.Random.Range(minPos, 0);
            // Same target choice as the platform blocks: start on one half, with the second target
            // a ReturnMovingLength distance away, clamped to the screen bounds.
            target[1] = UnityEngine.Random.Range(target[0] + ReturnMovingLength().x, target[0] + ReturnMovingLength().y);

            if (target[1] >= maxPos)
            {
                target[1] = maxPos;
            }
        }
        else if (!isLeft)
        {
            target[0] = UnityEngine.Random.Range(0, maxPos);
            target[1] = UnityEngine.Random.Range(target[0] - ReturnMovingLength().y, target[0] - ReturnMovingLength().x);

            if (target[1] <= minPos)
            {
                target[1] = minPos;
            }
        }

        transform.localPosition = new Vector3(target[0], 0);

        needleList[length - 1].GetComponent<Animator>().Play("1");
        NextIndex();
       
        // Integer Range(0, 1) always returns 0, so StartAnim is invoked with no delay.
        Invoke("StartAnim", UnityEngine.Random.Range(0, 1));
        
        gameObject.SetActive(true);
    }

    public override void Release()
    {
        transform.DOKill();

        gameObject.SetActive(false);
    }

    private void NextIndex()
    {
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

    public float ReturnLength()
    {
        // Rounded up to a tenth, e.g. 2.41 becomes 2.5, and divided by movingSpeed to get the
        // tween duration.
        float currentLength = Mathf.Abs(target[0] - target[1]);

        return Mathf.Ceil(currentLength * 10) * 0.1f;
    }

    public void StartAnim()
    {
        needleList[length - 1].GetComponent<Animator>().Play("NeedleAnim");
    }
}
