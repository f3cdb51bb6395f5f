/*
 * Places a gate at the block manager's next X and draws its kind at random from the manager's
 * remaining per-kind counts, using one up. Each kind shows one of two door pairs, with halves half
 * the level's gate length either side of centre. The HB kinds then keep sliding both halves to
 * centre and back in a tween loop.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using YCLib.Extensions.Unity;

public class Gate : BaseBlock
{
    // 문 트랜스폼들
    public Transform[] gate;

    // 문 움직이는 속도
    public float moveSpeed;

    GATE_KIND kind;

    // 현재 문이 닫혀있는지 아닌지
    bool isClose = false;

    /// <summary>
    /// Open X positions of the two halves, recorded in Init for the HB kinds.
    /// </summary>
    [SerializeField]
    List<float> gatePos;

    public override void Init()
    {
        float gateWidth = GameManager.instant.blockManager.currentLevelData.gateLength;
        isClose = true;

        this.gameObject.SetActive(true);
        this.transform.SetLocalX(GameManager.instant.blockManager.nextGatePosX);

        List<int> gateKinds = new List<int>();

        // With no kinds left, no door pair is shown.
        if (GameManager.instant.blockManager.gateCount.Count > 0)
        {
            foreach (KeyValuePair<GATE_KIND, int> pair in GameManager.instant.blockManager.gateCount)
            {
                gateKinds.Add((int)pair.Key);
            }

            // 남아있는 게이트 종류 중에서 랜덤으로 뽑음
            kind = (GATE_KIND)gateKinds[UnityEngine.Random.Range(0, gateKinds.Count)];

            // A kind whose count reaches zero is removed so it cannot be drawn again.
            GameManager.instant.blockManager.gateCount[kind]--;
            if (GameManager.instant.blockManager.gateCount[kind] <= 0)
            {
                GameManager.instant.blockManager.gateCount.Remove(kind);
            }


            // P_GATE and P_GATE_HB use gate[0]. All other kinds use gate[1].
            int index = kind == GATE_KIND.P_GATE || kind == GATE_KIND.P_GATE_HB ? 0 : 1;
            
            // For example, gateLength 3 puts the entrance at -1.5 and the exit at 1.5.
            gate[index].gameObject.SetActive(true);
            //입구
            gate[index].GetChild(0).localPosition = new Vector3 (-gateWidth*0.5f, 0);
            //출구
            gate[index].GetChild(1).localPosition = new Vector3 (gateWidth*0.5f, 0);
            
            // 움직이는 게이트일 때만 문을 열고 닫음
            if (kind == GATE_KIND.P_GATE_HB || kind == GATE_KIND.N_GATE_HB)
            {
                // 문 위치 저장
                gatePos.Clear();
                gatePos.Add(gate[index].GetChild(0).localPosition.x);
                gatePos.Add(gate[index].GetChild(1).localPosition.x);

                // isClose starts true, so the first pass tweens the halves to the positions they
                // already hold, and the next pass closes them.
                OpenCloseDoor();
            }
        }

    }

    public override void Release()
    {
        for (int i = 0; i < gate.Length; i++)
        {
            gate[i].gameObject.SetActive(false);
            gate[i].GetChild(0).gameObject.SetActive(true);
            gate[i].GetChild(0).DOKill();
            gate[i].GetChild(1).gameObject.SetActive(true);
            gate[i].GetChild(1).DOKill();
        }
    }

    // 랜덤으로 문 생성 X
    public static float GetRandomPosX()
    {
        // Inset by 1 unit plus half the gate length so both halves stay on screen; for a view from
        // -5 to 5 and gateLength 3, X falls between -2.5 and 2.5.
        float mainCamLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, 0)).x + 1f + GameManager.instant.blockManager.currentLevelData.gateLength*0.5f;
        float mainCamRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0)).x - 1f - GameManager.instant.blockManager.currentLevelData.gateLength*0.5f;
        return UnityEngine.Random.Range(mainCamLeft, mainCamRight);
    }

    void OpenCloseDoor()
    {
        // Only reached for the HB kinds, so this matches the pair Init chose.
        int index = kind == GATE_KIND.P_GATE_HB ? 0 : 1;

        if (!isClose)
        {
            isClose = true;
            // 열리는 중
            // 문을 천천히 닫는다
            this.gate[index].GetChild(0).DOLocalMoveX(0, moveSpeed).SetEase(Ease.Linear);
            // moveSpeed is used as the tween duration; only the second half's tween continues the
            // loop, since both take the same time.
            this.gate[index].GetChild(1).DOLocalMoveX(0, moveSpeed).SetEase(Ease.Linear).OnComplete(() => { OpenCloseDoor(); });
        }
        else if (isClose)
        {
            isClose = false;
            // 닫히는 중
            // 문을 천천히 연다
            this.gate[index].GetChild(0).DOLocalMoveX(gatePos[0], moveSpeed).SetEase(Ease.Linear);
            this.gate[index].GetChild(1).DOLocalMoveX(gatePos[1], moveSpeed).SetEase(Ease.Linear).OnComplete(() => { OpenCloseDoor(); });
        }
    }

    [Serializable]
    public class TransformList
    {
        public Transform[] door;
    }
}
