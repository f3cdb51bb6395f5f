/*
 * Plans and spawns a vertical obstacle course as the main camera rises. Init loads a level, then
 * SetStage lays out gate-separated sections as queues of block, gate and needle distances plus a
 * grid of candidate coin spots for each section. Each FixedUpdate, CheckPossibleCreateBlock pops
 * queue entries that come within 30 units above the camera, spawns them from object pools, removes
 * coin spots covered by the new blocks, scatters coins on what is left and recycles objects that
 * fell below the view. PreInit must run once before Init, and Init before the first physics step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using YCLib.Patterns;
using YCLib.Sdb;

/// <summary>
/// Owns the course queues and pools; createDistance is the running y that every planned entry is
/// placed at, so the order of SetCreateDistance calls decides the layout.
/// </summary>
public class BlockManager : MonoBehaviour
{
    public ObjectPool<Transform> coinObjPool;
    public BlockParent blockParentObj;
    public Transform coinObj;
    public ObjectPool<BlockParent> blockObjPool;
    public Transform blockParentIndex;
    public Transform coinIndex;
    /// <summary>
    /// Index 0 is the stage-mode finish marker and index 1 the endless-mode marker, as chosen in
    /// FixedUpdate.
    /// </summary>
    public Transform[] goal;

    /// <summary>
    /// Gate kinds with a positive count in the current level, rebuilt on each Init.
    /// </summary>
    public Dictionary<GATE_KIND, int> gateCount;
    /// <summary>
    /// One dictionary per section (gateCnt + 1 of them), each a copy of the level's positive needle
    /// counts.
    /// </summary>
    public List<Dictionary<WALLBLOCK_KIND, int>> needleCountList;
    public BlockID baseBlockId;

    /// <summary>
    /// Y distances of every planned block, gate and base-block entry, captured right after SetStage
    /// and before any entry is consumed.
    /// </summary>
    public List<float> scoreDistanceList;

    public LevelData currentLevelData;
    /// <summary>
    /// Y of the most recently planned entry; SetStage advances it by blockDistance or
    /// baseBlockDistance for each entry it queues.
    /// </summary>
    public float preCreateDis;
    public float createDistance;
    /// <summary>
    /// Number of gates spawned so far this run; SetCoin compares it with the fever section.
    /// </summary>
    private int gateNum;
    /// <summary>
    /// X of the next gate; base blocks are placed around it and it is rerolled each time a gate
    /// spawns.
    /// </summary>
    public float nextGatePosX;

    /// <summary>
    /// Planned entries in ascending distance order; the front entry is always the next to spawn.
    /// </summary>
    [SerializeField]
    private List<NextCreateBlock> nextCreateBlocks;
    /// <summary>
    /// Pool of block data still to be used; each regular block takes one entry and removes it, so
    /// each entry is placed at most once.
    /// </summary>
    [SerializeField]
    private List<BlockData> nextCreateBlockDatas;
    /// <summary>
    /// Needle entries, sorted by distance at the end of SetStage so the front is always the
    /// nearest.
    /// </summary>
    [SerializeField]
    private List<NextCreateNeedle> nextCreateNeedles;
    /// <summary>
    /// One list of candidate coin positions per section; index 0 is the section whose blocks spawn
    /// next.
    /// </summary>
    private List<List<Vector2>> createPossibleCoin;
    private bool isGoal = false;
    /// <summary>
    /// World y of the screen's top edge, measured in PreInit and later added to the camera y as the
    /// top-of-view offset.
    /// </summary>
    [SerializeField]
    private float zeroTopDistance;

    private GameManager gameManager;

    [Serializable]
    class NextCreateBlock
    {
        /// <summary>
        /// Y at which the entry spawns.
        /// </summary>
        public float createDistance;
        /// <summary>
        /// 0 is a regular block, 1 a gate and 2 a base block, as handled in
        /// CheckPossibleCreateBlock.
        /// </summary>
        public int kind;

        public NextCreateBlock Init(float _createDistance, int _kind = 0)
        {
            this.createDistance = _createDistance;
            this.kind = _kind;
            return this;
        }
    }

    [Serializable]
    class NextCreateNeedle
    {
        public float createDistance;
        /// <summary>
        /// 0 puts the needle on the left, 1 on the right, and 2 is resolved at spawn time from
        /// nextGatePosX.
        /// </summary>
        public int kind;
        public NextCreateNeedle Init(float _createDistance, int _kind)
        {
            this.createDistance = _createDistance;
            this.kind = _kind;

            return this;
        }

    }



    /// <summary>
    /// Creates the pools and collections once; Init and SetStage only clear them, so calling them
    /// before this throws. It needs Camera.main to exist.
    /// </summary>
    public void PreInit()
    {
        // 초기화 해놓는것들.
        // 이프레임에서 처리하자.
        blockObjPool = new ObjectPool<BlockParent>(blockParentObj, "BlockParent", blockParentIndex, 50, 10, false, false);
        coinObjPool = new ObjectPool<Transform>(coinObj, "coin", coinIndex, 200, 10, false, false);
        nextCreateBlocks = new List<NextCreateBlock>();
        nextCreateNeedles = new List<NextCreateNeedle>();
        createPossibleCoin = new List<List<Vector2>>();

        // Taken from the camera pose at this moment, so it assumes the view size does not change
        // afterwards.
        zeroTopDistance = Camera.main.ScreenToWorldPoint(new Vector3(0f, Screen.height)).y;
        gameManager = GameManager.instant;




        gateCount = new Dictionary<GATE_KIND, int>();
        nextCreateBlockDatas = new List<BlockData>();
        needleCountList = new List<Dictionary<WALLBLOCK_KIND, int>>();
        scoreDistanceList = new List<float>();
    }

    /// <summary>
    /// Resets per-run state and rebuilds the whole course plan for the level chosen by
    /// SetCurrentLevelData.
    /// </summary>
    public void Init()
    {
        // InitGame 호출시마다
        // 게임 시작 마다 호출.
        SetCurrentLevelData();

        isGoal = false;
        goal[0].gameObject.SetActive(false);
        goal[1].gameObject.SetActive(false);
        nextGatePosX = Gate.GetRandomPosX();

        gateCount.Clear();
        // Casts each index to GATE_KIND, so it relies on the dictionary keys running from 0 to
        // Count - 1; kinds with a zero count are left out.
        for (int i = 0; i < currentLevelData.gateDic.Count; i++)
        {
            if (currentLevelData.gateDic[(GATE_KIND)i] > 0)
            {
                gateCount.Add((GATE_KIND)i, currentLevelData.gateDic[(GATE_KIND)i]);
            }
        }

        needleCountList.Clear();
        scoreDistanceList.Clear();
        gateNum = 0;
        // Builds one needle-count dictionary for each section, including the last section, which
        // has no gate after it.
        for (int i = 0; i < currentLevelData.gateCnt + 1; i++)
        {
            Dictionary<WALLBLOCK_KIND, int> wallBlockDic = new Dictionary<WALLBLOCK_KIND, int>();
            for (int j = 0; j < currentLevelData.needleDic.Count; j++)
            {
                if (currentLevelData.needleDic[(WALLBLOCK_KIND)j].count > 0)
                {
                    wallBlockDic.Add((WALLBLOCK_KIND)j, currentLevelData.needleDic[(WALLBLOCK_KIND)j].count);
                }
            }
            needleCountList.Add(wallBlockDic);
        }

        baseBlockId.Clear();
        foreach (var item in currentLevelData.blockIDs)
        {
            // Copying stops at the first null key, so any entries after it are ignored.
            if (item.Key == null)
                break;
            baseBlockId.Add(item.Key, item.Value);
        }

        // SetStage must run after SetCurrentLevelData, because it reads blockSum, gateCnt and the
        // distance settings from currentLevelData.
        SetStage();

        for (int i = 0; i < nextCreateBlocks.Count; i++)
        {
            scoreDistanceList.Add(nextCreateBlocks[i].createDistance);
        }
    }

    void FixedUpdate()
    {
        if (!isGoal)
        {
            // Fires when the screen top plus 20 passes the course end. Only stage mode sets
            // isGoal, so in endless mode the marker is repositioned every step.
            if (Camera.main.transform.position.y + zeroTopDistance + 20f > createDistance)
            {
                if (GameManager.instant.gameMode == GAME_MODE.STAGE)
                {
                    isGoal = true;
                    goal[0].gameObject.SetActive(true);
                    // The stage marker sits one top-of-view offset past the course end, while the
                    // endless marker below sits 5 units past it.
                    goal[0].position = new Vector3(0f, createDistance + zeroTopDistance);
                }
                else if (GameManager.instant.gameMode == GAME_MODE.ENDLESS)
                {
                    goal[1].gameObject.SetActive(true);
                    goal[1].position = new Vector3(0f, createDistance + 5f);
                }
            }
        }

        // Runs every physics step, including after the goal, so queued entries keep spawning and
        // off-screen objects keep being recycled.
        CheckPossibleCreateBlock();
    }


    /// <summary>
    /// zeroTopDistance appears on both sides of each trigger test and cancels out, so an entry
    /// spawns once its distance is less than the camera y plus 30.
    /// </summary>
    void CheckPossibleCreateBlock()
    {

        if (nextCreateNeedles.Count > 0)
        {
            // Spawns at most one needle per physics step.
            if (Camera.main.transform.position.y + zeroTopDistance + 30f > nextCreateNeedles[0].createDistance + zeroTopDistance)
            {
                if (nextCreateNeedles[0].kind == 2)
                {
                    // For a kind-2 needle the side follows the gate: a positive nextGatePosX gives
                    // 1, which becomes a right-side needle.
                    nextCreateNeedles[0].kind = nextGatePosX > 0 ? 1 : 0;
                }
                SetNeedle(nextCreateNeedles[0].kind == 0);

            }
        }
        if (nextCreateBlocks.Count > 0)
        {
            // When the front entry comes in range, the whole run of entries up to and including
            // the next gate spawns in this one step.
            if (Camera.main.transform.position.y + zeroTopDistance + 30f > nextCreateBlocks[0].createDistance + zeroTopDistance)
            {
                List<BlockParent> blockInfos = new List<BlockParent>();
                // The bound i is the queue length at the start; the loop always reads index 0
                // because each pass removes the front entry.
                for (int i = nextCreateBlocks.Count, j = 0; j < i; j++)
                {
                    BlockParent parent;
                    bool isBreakFor = false;
                    switch (nextCreateBlocks[0].kind)
                    {
                        case 0:
                            parent = SetBlock();
                            blockInfos.Add(parent);
                            break;
                        case 1:
                            // Gates are not added to blockInfos, so they never remove coin spots.
                            parent = blockObjPool.Pop(true);
                            parent.SetGate();
                            parent.transform.position = new Vector3(0f, nextCreateBlocks[0].createDistance);
                            // Reroll only after the gate is placed, so the base blocks already
                            // spawned in this batch stay aligned with the gate that closes their
                            // section.
                            nextGatePosX = Gate.GetRandomPosX();
                            gateNum++;
                            isBreakFor = true;
                            break;
                        case 2:
                            parent = SetBlock(true);
                            blockInfos.Add(parent);
                            break;
                    }
                    // SetBlock reads nextCreateBlocks[0] for its position, so removal must come
                    // after the switch.
                    nextCreateBlocks.RemoveAt(0);
                    if (isBreakFor)
                    {
                        break;
                    }
                }

                // The front coin list belongs to the section just spawned; once coins are placed
                // it is removed, so the next batch uses the next section's list.
                if (createPossibleCoin.Count > 0)
                {
                    DeleteImpossibleCoinInfo(blockInfos);
                    SetCoin();
                    createPossibleCoin.RemoveAt(0);
                }
                CheckOverBlock();
            }
        }
    }



    /// <summary>
    /// Splits blockSum across gateCnt + 1 sections and queues each section as: base block, its
    /// regular blocks, base block, then a gate unless it is the last section. Example: blockSum 10
    /// and gateCnt 2 gives 3 sections of 3 blocks each, plus 1 left over.
    /// </summary>
    public void SetStage()
    {
        List<int> blockValue = new List<int>();
        int remainder = currentLevelData.blockSum % (currentLevelData.gateCnt + 1);
        // Math.Abs has no effect for a non-negative blockSum: blockSum minus remainder is an exact
        // multiple of the section count.
        int blockForwardCount = Math.Abs(currentLevelData.blockSum - remainder) / (currentLevelData.gateCnt + 1);
        int blockRemainder = remainder;
        nextCreateBlocks.Clear();
        nextCreateNeedles.Clear();
        createPossibleCoin.Clear();

        for (int i = 0; i < currentLevelData.gateCnt + 1; i++)
        {
            blockValue.Add(blockForwardCount);
            if (blockRemainder > 0)
            {
                // Forces the extra block once the leftover equals the sections still remaining, so
                // every leftover block is placed. Example: with 1 left over that was not taken by
                // coin flip in sections 0 and 1, section 2 gets it, because 3 - 2 == 1.
                if (blockRemainder == ((currentLevelData.gateCnt + 1) - i))
                {
                    --blockRemainder;
                    blockValue[i]++;
                }
                else
                {
                    if (UnityEngine.Random.Range(0, 2) > 0)
                    {
                        --blockRemainder;
                        blockValue[i]++;
                    }
                }
            }
        }
        for (int i = 0; i < currentLevelData.gateCnt + 1; i++)
        {
            // The section's usable range starts 0.4 past createDistance rounded up to a tenth,
            // taken before the first base block is queued.
            float startDistance = (float)Math.Ceiling(createDistance * 10f) / 10f + 0.4f;

            // Base blocks and gates are spaced by baseBlockDistance; regular blocks and the
            // closing base block are spaced by blockDistance.
            SetCreateDistance(true);
            nextCreateBlocks.Add(new NextCreateBlock().Init(createDistance, 2));

            for (int j = 0; j < blockValue[i]; j++)
            {
                SetCreateDistance();
                nextCreateBlocks.Add(new NextCreateBlock().Init(createDistance, 0));
            }

            SetCreateDistance();
            nextCreateBlocks.Add(new NextCreateBlock().Init(createDistance, 2));
            if (i != currentLevelData.gateCnt)
            {
                SetCreateDistance(true);
                nextCreateBlocks.Add(new NextCreateBlock().Init(createDistance, 1));
            }

            // The range ends 0.4 before the last entry of the section, the gate when there is one,
            // so needles and coins stay inside the section.
            float endDistance = (float)Math.Ceiling(createDistance * 10f) / 10f - 0.4f;
            AddNextCreateNeedles(startDistance, endDistance);

            // The empty list must be added first, because SetCreatePossibleCoinInfo fills the last
            // list in createPossibleCoin.
            createPossibleCoin.Add(new List<Vector2>());
            SetCreatePossibleCoinInfo(startDistance, endDistance);
        }
        // Needles from both sides are interleaved by distance, so the front of the queue is always
        // the nearest needle.
        nextCreateNeedles.Sort((a, b) =>
        {
            return a.createDistance.CompareTo(b.createDistance);
        });
    }

    /// <summary>
    /// Places needleSum needles for one section on 0.2-unit slots, split between left (kind 0) and
    /// right (kind 1), with at least 14 slots between any two needles on the same side.
    /// </summary>
    void AddNextCreateNeedles(float _startCreateDistance, float _endCreateDistance)
    {
        int needleCount = currentLevelData.needleSum;
        int[] divideNum = new int[2];

        float start;
        float end;
        {
            // Trims each end by 1.2 plus half the leftover of the span modulo 2.4, rounded up to a
            // tenth. Example: a span of 10.0 leaves 0.4, so start moves in by 1.4 and end by 1.4.
            float remainderValue = (float)((_endCreateDistance - _startCreateDistance) % 2.4);
            remainderValue = (float)Math.Ceiling(remainderValue * 10f) / 10f;
            start = _startCreateDistance + remainderValue / 2f + 1.2f;
            end = _endCreateDistance - remainderValue / 2f - 1.2f;
        }
        // An odd needle count puts the extra needle on a randomly chosen side.
        divideNum[0] = needleCount / 2;
        divideNum[1] = needleCount / 2;
        if (needleCount % 2 == 1)
        {
            divideNum[UnityEngine.Random.Range(0, 2)]++;
        }

        for (int i = 0; i < 2; i++)
        {
            List<int> posList = new List<int>();
            List<int> settingList = new List<int>();

            // Number of 0.2-unit slots; a needle at slot k sits at start + k * 0.2.
            int blockNum = (int)Math.Round((end - start) / 0.2f);

            for (int j = 0; j < blockNum; j++)
            {
                posList.Add(j);
            }
            // maxValue is the last slot index, which lets CheckPosList detect a free run reaching
            // the end of the range.
            int maxValue = posList[posList.Count - 1];

            for (int j = 0; j < divideNum[i]; j++)
            {
                // Keeps drawing random slots while a large enough free stretch remains. A rejected
                // slot is still removed, so each slot is tried at most once.
                while (CheckPosList(posList, maxValue))
                {
                    int randomNum = UnityEngine.Random.Range(0, posList.Count);
                    if (CheckSetNeedle(settingList, posList[randomNum]))
                    {
                        settingList.Add(posList[randomNum]);
                        posList.RemoveAt(randomNum);
                        break;
                    }
                    else
                    {
                        posList.RemoveAt(randomNum);
                    }
                }
                // Stops placing needles on this side once no qualifying free stretch is left, so a
                // side can receive fewer than its share.
                if (!CheckPosList(posList, maxValue))
                {
                    break;
                }
            }
            for (int j = 0; j < settingList.Count; j++)
            {
                nextCreateNeedles.Add(new NextCreateNeedle().Init(settingList[j] * 0.2f + start, i));
            }
        }
    }

    /// <summary>
    /// Returns true only when more than 8 slots remain and either the first 8 are still the
    /// untouched slots 0 to 7, a run of 15 consecutive slots exists anywhere, or a run of at least
    /// 9 ends at maxValue.
    /// </summary>
    bool CheckPosList(List<int> list, float maxValue)
    {
        if (list.Count > 8)
        {

            int maxConsecutive = 0;
            float pre = list[0];
            // A list that still starts 0, 1, ..., 7 means the first 8 slots are all free.
            for (int i = 0; i < 8; i++)
            {
                if (list[i] != i)
                {
                    break;
                }
                if (i == 7)
                {
                    return true;
                }
            }
            for (int i = 1; i < list.Count; i++)
            {
                float current = pre + 1;
                if (current == list[i])
                {
                    maxConsecutive++;
                }
                else
                {
                    maxConsecutive = 0;
                }
                // maxConsecutive counts consecutive neighbouring pairs, so 14 means 15 slots in a
                // row.
                if (maxConsecutive >= 14)
                {
                    return true;
                }

                pre = list[i];
                if (pre == maxValue && maxConsecutive >= 8)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Rejects a slot closer than 14 slots (2.8 units) to any needle already placed on the same
    /// side.
    /// </summary>
    bool CheckSetNeedle(List<int> settingCompleteList, int value)
    {
        for (int i = 0; i < settingCompleteList.Count; i++)
        {
            if (Math.Abs(settingCompleteList[i] - value) < 14)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Fills the newest coin list with a grid of spots 0.8 apart over the section's range, centred
    /// on x = 0.
    /// </summary>
    void SetCreatePossibleCoinInfo(float _startCreateDistance, float _endCreateDistance)
    {
        float start;
        float end;
        {
            // Trims each end by 1.2 plus half a remainder modulo 0.8, rounded up to a tenth,
            // before the grid rows are counted.
            float remainderValue = (float)((_endCreateDistance + _startCreateDistance) % 0.8);
            remainderValue = (float)Math.Ceiling(remainderValue * 10f) / 10f;
            start = _startCreateDistance + remainderValue / 2f + 1.2f;
            end = _endCreateDistance - remainderValue / 2f - 1.2f;
        }

        int verticalNum = (int)Math.Round((end - start) / 0.8f);
        // Column count is twice the number of 0.8 steps that fit between x = 0 and 1.5 units
        // inside the right screen edge. Example: a right edge at x 3.9 gives (2.4 / 0.8) * 2 = 6.
        int horizonNum = (int)((Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0f)).x - 1.5f) / 0.8f) * 2;

        // Forcing an odd count puts one column at x = 0. In the example 6 becomes 7, giving
        // columns at -2.4 through 2.4.
        if (horizonNum % 2 == 0)
        {
            horizonNum++;
        }

        for (int i = 0; i < verticalNum; i++)
        {
            for (int j = 0; j < horizonNum; j++)
            {
                createPossibleCoin[createPossibleCoin.Count - 1].Add(new Vector2((j - horizonNum / 2) * 0.8f, i * 0.8f + start));
            }
        }
    }

    /// <summary>
    /// Builds a rectangle for each spawned block, by kind, and removes every candidate coin in the
    /// front section whose 0.8 x 0.8 square overlaps one.
    /// </summary>
    void DeleteImpossibleCoinInfo(List<BlockParent> blockInfos)
    {
        int coinNum = createPossibleCoin[0].Count;
        int index = 0;
        List<Rect> rects = new List<Rect>();
        foreach (var item in blockInfos)
        {
            // Stationary blocks use a shape chosen by kind, and kinds not listed get no rectangle.
            // Moving blocks only block coins when they are shooters.
            if (item.currentBlockData.movingSpeed == 0)
            {

                if (item.currentBlockData.kind == BLOCK_KIND.N_NORMAL || item.currentBlockData.kind == BLOCK_KIND.P_NORMAL)
                {

                    var npBase = item.blocks[item.currentBlockData.kind].GetComponent<NPBase>();
                    rects.Add(new Rect(item.GetIndexX() - npBase.ReturnLength() / 2f, item.transform.position.y - 1, npBase.ReturnLength(), 2f));
                }
                else if (item.currentBlockData.kind == BLOCK_KIND.N_SWING_BOMB)
                {
                    rects.Add(new Rect(item.GetIndexX() - 2.5f, item.transform.position.y - 2.5f, 5f, 5f));
                }
                else if (item.currentBlockData.kind == BLOCK_KIND.N_SWING)
                {
                    rects.Add(new Rect(item.GetIndexX() - 2.5f, item.transform.position.y - 2f, 5f, 4f));
                }
                else if (item.currentBlockData.kind == BLOCK_KIND.N_SWING_HAMMER)
                {
                    rects.Add(new Rect(item.GetIndexX() - 2.5f, item.transform.position.y - 2f, 5f, 4f));
                }
                else if (item.currentBlockData.kind == BLOCK_KIND.N_MOVING || item.currentBlockData.kind == BLOCK_KIND.N_STAR || item.currentBlockData.kind == BLOCK_KIND.N_GEAR || item.currentBlockData.kind == BLOCK_KIND.N_FAN)
                {

                    var npBase = item.blocks[item.currentBlockData.kind].GetComponent<MovingEnemy>();
                    // The bar extends from the block's x toward the centre: rightward when x is
                    // negative, leftward otherwise.
                    rects.Add(new Rect(item.GetIndexX() < 0 ? item.GetIndexX() : item.GetIndexX() - npBase.ReturnLength(), item.transform.position.y - 1, npBase.ReturnLength(), 2f));
                }
                else if (item.currentBlockData.kind == BLOCK_KIND.N_CIRCLE || item.currentBlockData.kind == BLOCK_KIND.N_RECTANGLE || item.currentBlockData.kind == BLOCK_KIND.N_TRIANGLE ||
                    item.currentBlockData.kind == BLOCK_KIND.P_CIRCLE || item.currentBlockData.kind == BLOCK_KIND.P_TRIANGLE || item.currentBlockData.kind == BLOCK_KIND.P_RECTANGLE)
                {
                    rects.Add(new Rect(item.GetIndexX() - 2.5f, item.transform.position.y - 2.5f, 5f, 5f));
                }
                else if (item.currentBlockData.kind == BLOCK_KIND.N_SWING_CHAIN)
                {
                    rects.Add(new Rect(item.GetIndexX() - 4.5f, item.transform.position.y - 4f, 9f, 6f));
                }
                else if (item.currentBlockData.kind == BLOCK_KIND.P_CANNON)
                {
                    rects.Add(new Rect(item.GetIndexX() - 2.0f, item.transform.position.y - 2.0f, 4, 4));
                }
                else if (item.currentBlockData.kind == BLOCK_KIND.N_NEEDLE_BLOCK)
                {
                    rects.Add(new Rect(item.GetIndexX() - item.currentBlockData.length / 2f - 1, item.transform.position.y - 1, item.currentBlockData.length + 2f, 2));
                }
            }
            else
            {
                if (item.currentBlockData.kind == BLOCK_KIND.N_SHOOTER || item.currentBlockData.kind == BLOCK_KIND.N_SHOOTER_STAR || item.currentBlockData.kind == BLOCK_KIND.N_SHOOTER_GEAR)
                {
                    rects.Add(new Rect(item.GetIndexX() - 1.5f, item.transform.position.y - 1, 3, 2));
                }
            }
        }

        // Runs once per original candidate. After a removal the same index now holds the next
        // candidate, so index advances only past kept spots.
        for (int i = 0; i < coinNum; i++)
        {
            bool isSet = false;
            for (int j = 0; j < rects.Count; j++)
            {
                // Rect is built from a corner and a size, so subtracting 0.4 centres the square on
                // the candidate spot.
                if (new Rect(createPossibleCoin[0][index] - new Vector2(0.4f, 0.4f), new Vector2(0.8f, 0.8f)).Overlaps(rects[j]))
                {
                    createPossibleCoin[0].RemoveAt(index);
                    isSet = true;
                    break;
                }
            }
            if (!isSet)
            {
                index++;
            }
        }
    }

    /// <summary>
    /// Places a random number of coins, from 1 to coinCnt, on distinct random spots of the front
    /// section; it needs at least one spot.
    /// </summary>
    void SetCoin()
    {
        int coinCount = currentLevelData.coinCnt > 0 ? UnityEngine.Random.Range(1, currentLevelData.coinCnt + 1) : 0;
        // In the fever section (level equal to feverPlace.x and gate count equal to feverPlace.y)
        // the count is set high enough to fill every spot, and the fever timer is saved as 30.
        if(GameManager.instant.isFever && GameManager.instant.level == GameManager.instant.feverPlace.x && gateNum == GameManager.instant.feverPlace.y)
        {
            coinCount = 99999;
            GameManager.instant.isFever = true;
            GameDataManager.userInfoCache.leftFeverTime = 30;
            GameDataManager.Instance.SaveUserCache();
        }

        if (createPossibleCoin[0].Count <= 0)
        {
            return;
        }

        // In test mode the same large count applies; the loop ends when the spots run out, so
        // every spot gets a coin.
        for (int i = 0; i < (!SdbManager.GetSdbOrNull<CommonSetting>().isTestMode ? coinCount : 99999); i++)
        {
            Transform coin = coinObjPool.Pop(true);
            int num = UnityEngine.Random.Range(0, createPossibleCoin[0].Count);
            // Removing the chosen spot keeps two coins from sharing a position.
            coin.localPosition = createPossibleCoin[0][num];
            createPossibleCoin[0].RemoveAt(num);

            if (createPossibleCoin[0].Count <= 0)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Returns blocks and coins lying more than 2 units below the bottom of the view to their
    /// pools.
    /// </summary>
    void CheckOverBlock()
    {
        // Loops over the original count and re-reads the same index after each Push, moving on
        // only past objects that stay.
        int preCount = blockObjPool.PopList.Count;
        int index = 0;
        for (int i = 0; i < preCount; i++)
        {
            if (blockObjPool.PopList[index].transform.position.y < Camera.main.transform.position.y - zeroTopDistance - 2f)
            {
                blockObjPool.Push(blockObjPool.PopList[index], false, true);
            }
            else
            {
                index++;
            }
        }

        preCount = coinObjPool.PopList.Count;
        index = 0;
        for (int i = 0; i < preCount; i++)
        {
            if (coinObjPool.PopList[index].transform.position.y < Camera.main.transform.position.y - zeroTopDistance - 2f)
            {
                coinObjPool.Push(coinObjPool.PopList[index], false, true);
            }
            else
            {
                index++;
            }
        }
    }

    /// <summary>
    /// Spawns at the front queue entry's distance, so it must be called before that entry is
    /// removed.
    /// </summary>
    public BlockParent SetBlock(bool isBase = false)
    {
        BlockParent parent;
        if (isBase)
        {
            parent = blockObjPool.Pop(true);
            parent.transform.position = new Vector3(0f, nextCreateBlocks[0].createDistance);
            parent.SelectInit(BlockParent.GetBaseBlockData(), GetBaseBlockPosX());
        }
        else
        {
            // Test mode always takes index 0, so the blocks appear in list order.
            int randomNum = SdbManager.GetSdbOrNull<CommonSetting>().isTestMode ? 0 : UnityEngine.Random.Range(0, nextCreateBlockDatas.Count);
            parent = blockObjPool.Pop(true);
            parent.transform.position = new Vector3(0f, nextCreateBlocks[0].createDistance);
            parent.Init(nextCreateBlockDatas[randomNum], false);
            nextCreateBlockDatas.RemoveAt(randomNum);
        }

        return parent;
    }

    /// <summary>
    /// Spawns the front needle, which is the nearest after the sort in SetStage, and removes it
    /// from the queue.
    /// </summary>
    public void SetNeedle(bool isLeft)
    {
        BlockParent parent = blockObjPool.Pop(true);
        parent.SetNeedle(isLeft);
        parent.transform.position = new Vector3(0f, nextCreateNeedles[0].createDistance);
        nextCreateNeedles.RemoveAt(0);
    }

    /// <summary>
    /// The only place createDistance grows during planning; SetStage's call order sets the spacing.
    /// </summary>
    void SetCreateDistance(bool isBaseBlock = false)
    {
        if (!isBaseBlock)
        {
            createDistance += currentLevelData.blockDistance;
        }
        else
        {
            createDistance += currentLevelData.baseBlockDistance;
        }
    }

    /// <summary>
    /// Chooses the level sheet and fills nextCreateBlockDatas for this run: endless mode by
    /// weighted random picks per block group, stage mode by listed block IDs and counts.
    /// </summary>
    public void SetCurrentLevelData()
    {
        LevelSetting levelSetting = SdbManager.GetSdbOrNull<LevelSetting>();
        BlockDataList blockDataList = levelSetting.blockDataList;
        nextCreateBlockDatas.Clear();

        if (GameManager.instant.gameMode == GAME_MODE.ENDLESS)
        {
            // Endless test mode takes sheet entry 1111 and uses every block data in order, so
            // blockSum is overwritten to match their count.
            if (SdbManager.GetSdbOrNull<CommonSetting>().isTestMode)
            {
                EndlessModeData endlessModeData = SdbManager.GetSdbOrNull<EndlessSheetData>().endlessDic[1111].GetRandomData();
                List<BlockData> nList = blockDataList.list;
                currentLevelData = endlessModeData.levelData;
                currentLevelData.blockSum = nList.Count;

                for (int i = 0; i < nList.Count; i++)
                {
                    nextCreateBlockDatas.Add(nList[i]);
                }
                return;
            }

            int stage = 0;
            // Levels 1 to 5 map to stages 1, 2, 3, 3, 4. From level 6 the stages cycle 4, 5, 5, 6;
            // for example level 9 gives (9 - 6) % 4 = 3, which is stage 6. Any other level leaves
            // stage 0.
            if (gameManager.level > 5)
            {
                switch ((gameManager.level - 6) % 4)
                {
                    case 0:
                        stage = 4;
                        break;
                    case 1:
                        stage = 5;
                        break;
                    case 2:
                        stage = 5;
                        break;
                    case 3:
                        stage = 6;
                        break;
                }
            }
            else
            {
                switch (gameManager.level)
                {
                    case 1:
                        stage = 1;
                        break;
                    case 2:
                        stage = 2;
                        break;
                    case 3:
                        stage = 3;
                        break;
                    case 4:
                        stage = 3;
                        break;
                    case 5:
                        stage = 4;
                        break;
                }
            }

            EndlessModeData maxSheetData = SdbManager.GetSdbOrNull<EndlessSheetData>().endlessDic[stage].GetRandomData();
            currentLevelData = maxSheetData.levelData;
            foreach (var item in maxSheetData.pBlocks)
            {
                List<BlockData> tempList = blockDataList.ContainsGruop(item.Key);
                for (int j = 0; j < item.Value; j++)
                {
                    // Weighted pick: the draw is reduced by each weight until it falls below one.
                    // Example: weights 1 and 3 sum to 4, and a draw of 2.5 passes the first (2.5 ≥
                    // 1) and lands in the second (1.5 < 3).
                    float weightSum = 0;
                    for (int i = 0; i < tempList.Count; i++)
                    {
                        weightSum += tempList[i].weight;
                    }
                    // The draw starts at 0.1, so an entry with a weight of 0.1 or less at the
                    // front of the list cannot be chosen.
                    float random = UnityEngine.Random.Range(0.1f, weightSum);
                    for (int i = 0; i < tempList.Count; i++)
                    {
                        if (random < tempList[i].weight)
                        {
                            nextCreateBlockDatas.Add(tempList[i]);
                            break;
                        }
                        random -= tempList[i].weight;
                    }
                }
            }
            foreach (var item in maxSheetData.nBlocks)
            {
                List<BlockData> tempList = blockDataList.ContainsGruop(item.Key);
                for (int j = 0; j < item.Value; j++)
                {
                    float weightSum = 0;
                    for (int i = 0; i < tempList.Count; i++)
                    {
                        weightSum += tempList[i].weight;
                    }
                    float random = UnityEngine.Random.Range(0.1f, weightSum);
                    for (int i = 0; i < tempList.Count; i++)
                    {
                        if (random < tempList[i].weight)
                        {
                            nextCreateBlockDatas.Add(tempList[i]);
                            break;
                        }
                        random -= tempList[i].weight;
                    }
                }
            }
        }
        else
        {
            // Past the last stage, a random stage from the final 11 is used, since Range's int
            // upper bound is exclusive and + 1 makes Count itself possible.
            int stage = gameManager.level > SdbManager.GetSdbOrNull<StageSheetData>().stageDic.Count ? UnityEngine.Random.Range(SdbManager.GetSdbOrNull<StageSheetData>().stageDic.Count - 10, SdbManager.GetSdbOrNull<StageSheetData>().stageDic.Count + 1) : gameManager.level;
            StageModeData stageModeData = SdbManager.GetSdbOrNull<StageSheetData>().stageDic[stage].GetRandomData();
            currentLevelData = stageModeData.levelData;
            // Each listed ID is added as many times as its count.
            foreach (var item in stageModeData.blockID)
            {
                for (int i = 0; i < item.Value; i++)
                {
                    nextCreateBlockDatas.Add(blockDataList.ContainsID(item.Key));
                }
            }
        }
    }

    /// <summary>
    /// Returns an x within half a gateLength of nextGatePosX. Example: gateLength 4 and
    /// nextGatePosX 1 give a value in [-1, 3).
    /// </summary>
    public float GetBaseBlockPosX()
    {
        return UnityEngine.Random.Range(0f, currentLevelData.gateLength) - currentLevelData.gateLength / 2f + nextGatePosX;
    }
}
