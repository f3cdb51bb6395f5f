/*
 * Grid of ball skins for the shop. RefreshBallScrollView rebuilds one BallSkinModel per sprite
 * from the owned list and the selected index, scrolls to the selected row and redraws.
 * UpdateCellViewsHolder then fills each visible cell from that array. isInit gates cell updates,
 * so a refresh before InitBallScrollView or after ReleaseBallScrollView builds the data but draws
 * nothing. Pressing an owned cell makes it the only one in use, saves the choice and applies it to
 * the player.
 */
using frame8.ScrollRectItemsAdapter.Util.GridView;
using UnityEngine;

public class BallScrollView : GridAdapter<GridParams, BallSkinViewsHolder>
{
    public BallSkinModel[] skinData { get; private set; }
    private bool isInit;

    [SerializeField] private RectTransform contentTrs;

    public void PreInitBallScrollView()
    {
        // The cell count comes from the sprite count, which is the same length
        // RefreshBallScrollView gives skinData.
        _CellsCount = YCLib.Sdb.SdbManager.GetSdbOrNull<PlayerSpriteData>().playerSprites.Count;
    }

    public void InitBallScrollView()
    {
        isInit = true;
    }

    public void ReleaseBallScrollView()
    {
        isInit = false;
    }

    public void RefreshBallScrollView()
    {
        // Special logic
        skinData = new BallSkinModel[YCLib.Sdb.SdbManager.GetSdbOrNull<PlayerSpriteData>().playerSprites.Count];
        var havingBallList = GameDataManager.userInfoCache.havingBallList;
        var currBallIdx = GameDataManager.userInfoCache.playerSpriteIndex;
        var idx = 0;

        // -1 means no skin has been chosen, so the first skin is marked as in use.
        if (currBallIdx == -1)
            currBallIdx = 0;

        for (var i = 0; i < skinData.Length; i++)
        {
            var isHaving = false;
            var isUsing = false;
            
            if (i >= 0)
            {
                if (havingBallList.Contains(i))
                {
                    isHaving = true;
                }
            }
            else
            {
                isHaving = true;
            }

            if (currBallIdx == i)
            {
                isUsing = true;
            }

            // 페이지 이동을 위해 사용중인 인덱스 계산.
            if (isUsing)
            {
                idx = i;
            }
            skinData[i] = CreateNewBallSkinModel(i, YCLib.Sdb.SdbManager.GetSdbOrNull<PlayerSpriteData>().playerSpriteDatas[i].grade.ToString(),
                YCLib.Sdb.SdbManager.GetSdbOrNull<PlayerSpriteData>().playerSprites[YCLib.Sdb.SdbManager.GetSdbOrNull<PlayerSpriteData>().playerSpriteDatas[i].skinID], isUsing, isHaving);
        }

        // 표시할 페이지로 이동
        var page = (int)(idx * .25f);
        contentTrs.anchoredPosition = new Vector2(0, Mathf.Clamp((270) * page, 0, 7230));
        Refresh();
    }

    protected override void UpdateCellViewsHolder(BallSkinViewsHolder viewsHolder)
    {
        // Until InitBallScrollView runs, or after ReleaseBallScrollView, cell views are left
        // untouched.
        if (!isInit) return;

        var currSkinModel = skinData[viewsHolder.ItemIndex];

        viewsHolder.ballSkinCell.InitBallSkinCell(viewsHolder.ItemIndex,currSkinModel.grade, currSkinModel.isHaving, currSkinModel.isUsing, currSkinModel.skinSprite, OnPressedSkinButton);
    }

    private void OnPressedSkinButton(int cellIdx)
    {
        // Clearing every flag first leaves exactly one model marked as in use.
        for (var i = 0; i < skinData.Length; i++)
        {
            skinData[i].isUsing = false;
        }
        skinData[cellIdx].isUsing = true;
        GameDataManager.userInfoCache.playerSpriteIndex = cellIdx;
        GameDataManager.Instance.SaveUserCache();
        // Reapplies the chosen skin to the player's sprite manager immediately.
        GameManager.instant.player.psManager.Init(cellIdx);
        Refresh();
    }

    public void EditSkinDataModel(int idx , bool isHaving, bool isUsing)
    {
        // BallSkinModel is a class, so this edits the model held in skinData; cells read skinData
        // when they are redrawn.
        BallSkinModel skinModel = skinData[idx];

        skinModel.isHaving = isHaving;
        skinModel.isUsing = isUsing;
    }

    private BallSkinModel CreateNewBallSkinModel(int itemIdx, string itemGrade, Sprite sprite, bool isUsing, bool isHaving)
    {
        var newData = new BallSkinModel
        {
            skinIdx = itemIdx,
            grade = itemGrade,
            skinSprite = sprite,
            isUsing = isUsing,
            isHaving = isHaving
        };
        return newData;
    }
}

public class BallSkinModel
{
    public Sprite skinSprite;
    public string grade;
    public int skinIdx;
    public bool isUsing;
    public bool isHaving;
}

public class BallSkinViewsHolder : CellViewsHolder
{
    public BallSkinCell ballSkinCell;

    public override void CollectViews()
    {
        base.CollectViews();
        // The cell component is looked up on the parent of the collected views object.
        ballSkinCell = views.parent.GetComponent<BallSkinCell>();
    }
}
