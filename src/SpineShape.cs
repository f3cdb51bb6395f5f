/*
 * Spins a spiked shape at the row's rotate speed in a random direction, either fixed at a random x
 * or drifting across the screen. Moving shapes start 3 to 5.5 units past one edge, and Update
 * carries them across. Once a shape passes the mirror of the start limit, Update wraps it back to
 * its start side.
 */
using UnityEngine;
using YCLib.Patterns;
using YCLib.Sdb;
using DG.Tweening;
using System;

public class SpineShape : BaseBlock
{
    public BLOCK_KIND kind;
    public float minLength;
    [SerializeField]
    private float rollingSpeed;
    private float movingSpeed;
    public Gradient[] colors;
    private bool isMove;
    private int targetIndex;
    private bool isIndexBack;
    private bool isLeft;

    private float preX;

    public override void Init()
    {
        float minPos = Camera.main.ScreenToWorldPoint(new Vector3(0, 0)).x + 3;
        float maxPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x - 3;

        rollingSpeed = blockParent.currentBlockData.rotateSpeed;
        rollingSpeed = UnityEngine.Random.Range(0, 2) == 0 ? -rollingSpeed : rollingSpeed;
        movingSpeed = blockParent.currentBlockData.movingSpeed;
        // Any nonzero speed, including a negative one, counts as moving.
        isMove = movingSpeed == 0 ? false : true;

        gameObject.SetActive(true); 

        if (isMove)
        {
            isLeft = UnityEngine.Random.Range(0, 2) == 0 ? true : false;

            float tmpPos = Camera.main.ScreenToWorldPoint(new Vector3(0, 0)).x - UnityEngine.Random.Range(3f, 5.5f);
            transform.localPosition = new Vector3(isLeft ? tmpPos : -tmpPos, 0);
        }
        else
        {
            transform.localPosition = new Vector3(UnityEngine.Random.Range(minPos, maxPos + 0.1f), 0);
        }

        // The start angle is a multiple of 20 degrees, from 0 to 340.
        transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 18) * 20);
    }

    public override void Release()
    {
        // Does not deactivate; BlockParent.Release does that right after.
        if(isMove)
            transform.DOKill(false);
    }

    private void Update()
    {
        // Rotation is 50 times rotateSpeed degrees per second, e.g. a speed of 2 gives 100.
        transform.Rotate(new Vector3(0, 0, -rollingSpeed * Time.deltaTime * 50));

        if (isMove)
        {
            float tmpPos = Camera.main.ScreenToWorldPoint(new Vector3(0, 0)).x - 3;

            // Drift speed is three times movingSpeed units per second.
            transform.localPosition += new Vector3((isLeft ? 1 : -1) * movingSpeed * Time.deltaTime * 3, 0);

            if (isLeft ? -tmpPos < transform.localPosition.x : tmpPos > transform.localPosition.x)
            {
                transform.localPosition = new Vector3(isLeft ? tmpPos : -tmpPos, 0);
            }
        }
    }
}
