/*
 * Positions a wall needle at the left or right screen edge, tints it for the current background,
 * shows one to three of its three spikes depending on its kind, and plays a randomly chosen
 * NeedleN animation. SetNeedle picks the side, the spikes and the animation, and usually delays
 * the start through an Invoke of AnimStart. Init re-places the needle on a random side and replays
 * the stored animation. Release reactivates every child for the next use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using YCLib.Patterns;
using YCLib.Sdb;

public class Needle : BaseBlock
{
    public WALLBLOCK_KIND kind;
    public List<GameObject> needleList;
    private Coroutine watingCourutine;
    private string animation;
    private Animator myAnim;

    public override void Init()
    {
        bool isLeft = UnityEngine.Random.Range(0, 2) > 0 ? true : false;
        gameObject.SetActive(true);

        Vector3 pos;

        if(isLeft)
        {
            pos = GameManager.instant.camMove.screenToWorldPoint[0];
            // The left side faces 0 degrees; the right side is rotated 180 so it mirrors the
            // left-side needle.
            transform.eulerAngles = new Vector3(0,0,0);
        }
        else
        {
            pos = GameManager.instant.camMove.screenToWorldPoint[1];
            transform.eulerAngles = new Vector3(0, 0, 180);
        }

        pos.y = 0;
        pos.z = 0;

        transform.localPosition = pos;

        if(myAnim == null)
            myAnim = GetComponent<Animator>();

        // Replays the animation name stored by the last SetNeedle call.
        gameObject.GetComponent<Animator>().PlayInFixedTime(animation);
    }

    public override void Release()
    {
        gameObject.SetActive(false);

        for (int i = 0; i < transform.childCount; i++)
        {
            // Spikes hidden by SetNeedle are turned back on so the next use starts from a full
            // set.
            transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    public void SetNeedle(bool isLeft)
    {
        Vector3 pos;

        LevelSetting setting = SdbManager.GetSdbOrNull<LevelSetting>();

        if (myAnim == null)
            myAnim = GetComponent<Animator>();

        gameObject.SetActive(true);

        if (isLeft)
        {
            pos = Camera.main.ScreenToWorldPoint(new Vector3(0, 0));
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0));
            transform.eulerAngles = new Vector3(0, 0, 180);
        }

        pos.y = 0;
        pos.z = 0;

        transform.localPosition = pos;

        // Integer Range excludes the upper bound, so selectIndex is 1, 2 or 3 and selectCount is
        // 1, 2 or 3.
        int selectIndex = UnityEngine.Random.Range(1, 4);

        animation = "Needle" + selectIndex;
        int selectCount = UnityEngine.Random.Range(0, 3) + 1;
        List<int> selectIndexList = new List<int>();

        for (int i = 0; i < 3; i++)
        {
            selectIndexList.Add(i);
        }

        for (int i = 0; i < needleList.Count; i++)
        {
            // All spikes start hidden; each kind below re-enables its own.
            needleList[i].SetActive(false);
        }

        for (int i = 0; i < sprite.Count; i++)
        {
            if (sprite[i].gameObject.CompareTag("Enemy"))
            {
                sprite[i].color = setting.colors[CameMove.currentBackgroundIndex].enemyColor;
            }
            else if (sprite[i].gameObject.CompareTag("Block"))
            {
                sprite[i].color = setting.colors[CameMove.currentBackgroundIndex].blockColor;
            }
        }

        switch (kind)
        {
            case WALLBLOCK_KIND.NEEDLE:

                // Removes 3 - selectCount random indices and shows the selectCount left. For
                // example, a selectCount of 1 removes 2 and shows 1.
                for(int i = 0 ; i < 3 - selectCount;i++)
                {
                    selectIndexList.RemoveAt(UnityEngine.Random.Range(0,selectIndexList.Count));
                }

                for(int i = 0 ; i < selectIndexList.Count;i++)
                {
                    needleList[selectIndexList[i]].SetActive(true);
                }

                break;
            case WALLBLOCK_KIND.MOVING_NEEDLE:
                // Shows the spike matching the animation number and removes it from the
                // candidates.
                needleList[selectIndex - 1].SetActive(true);
                selectIndexList.RemoveAt(selectIndex - 1);

                for (int i = 0; i < 3 - selectCount - 1; i++)
                {
                    selectIndexList.RemoveAt(UnityEngine.Random.Range(0, selectIndexList.Count));
                }

                for (int i = 0; i < selectIndexList.Count; i++)
                {
                    needleList[selectIndexList[i]].SetActive(false);
                }

                break;
            case WALLBLOCK_KIND.POSITIVE:
                // Shows one random spike; animations 2 and 3 start at once and skip the delayed
                // start below.
                needleList[UnityEngine.Random.Range(0, 3)].SetActive(true);
                if (selectIndex == 2 || selectIndex == 3)
                {
                    myAnim.PlayInFixedTime(animation);
                    return;
                }
                break;
        }

        // Cases that did not return above hold the Wait state, then start the chosen animation
        // after 0 to 2.9 seconds in 0.1 steps.
        myAnim.PlayInFixedTime("Wait");

        Invoke("AnimStart", UnityEngine.Random.Range(0, 30) * 0.1f);
    }

    public void AnimStart()
    {
        myAnim.PlayInFixedTime(animation);
    }

    public void StartWaitingCorutine()
    {
        watingCourutine = StartCoroutine(Wating());
    }

    IEnumerator Wating()
    {
        // The delay comes from the current level's needle settings for this kind, and that
        // dictionary must hold the kind.
        yield return new WaitForSeconds(GameManager.instant.blockManager.currentLevelData.needleDic[kind].delay);
        myAnim.PlayInFixedTime(animation);
    }
}
