/*
 * Builds and runs the in-app store popup. PreInit, run once through PopupManager, reads product
 * ids from BillingManager2 and creates an ad-removal cell unless the ad is already removed, plus
 * one coin cell per coin product. It stacks the cells downward from _spawnStartY, sizes the
 * content and subscribes to purchase events. Each Init starts billing, fills prices once all can
 * be read, lays the cells out again and picks the title. UpdateProducts recomputes the layout from
 * scratch and drops the ad cell for good after ad removal; coin purchases and rewarded ads add
 * coins through CoinManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Carries the values that ShopCell.PreInit copies into a new cell.
/// </summary>
public class ShopCellInfo
{
    public ShopCellType cellType;
    public Sprite       iconSprite;
    public string       productName;
    public string       buttonText;
    public string       productId;
}

public class StorePopup : MonoBehaviour, IPopup
{
    public static StorePopup Instant;

    [SerializeField]
    ShopCell _shopCellPrefab;

    [SerializeField]
    Text _titleText;

    [SerializeField]
    Text _freeGems;

    /// <summary>
    /// _eachSizeY is both the vertical step between cells and the height each cell adds to the
    /// content.
    /// </summary>
    [SerializeField]
    float _eachSizeY;
    [SerializeField]
    float _spawnStartY;

    [SerializeField]
    RectTransform _iosRestoreButton;

    [SerializeField]
    RectTransform _rectTrs;

    [SerializeField]
    Sprite _removeAdSprite;

    [SerializeField]
    Sprite[] _coinSprites;

    bool _isRestoreButtonVisible;
    /// <summary>
    /// True only after LoadProducts has read every price; until then each Init tries again.
    /// </summary>
    bool _isLoadAllProduct;
    /// <summary>
    /// Set at the end of PreInit, and UpdateProducts does nothing before it.
    /// </summary>
    bool _isPreInitDone;

    string[] _coinProducts;
    string[] _removeAdProduct;

    ShopCell _removeAdCell;
    ShopCell[] _coinCells;

    float _spawnPosY;
    float _totalSize;

    bool isNotEnoughGems = false;

    public Transform coinEffectPos;

    public GetFreeGemsBtn btn;
    
    void IPopup.PreInit()
    {
        // The restore button is shown only on iPhone players.
        _isRestoreButtonVisible = (Application.platform == RuntimePlatform.IPhonePlayer);
        _coinProducts = BillingManager2.Instance.GetProductIdsByKeywords(ProductType.Consumable, "coin");
        _removeAdProduct = BillingManager2.Instance.GetProductIdsByKeywords(ProductType.NonConsumable, "remove");
        _isLoadAllProduct = false;
        _spawnPosY = _spawnStartY;
        // 520 is the base content height before any cell, and each created cell adds _eachSizeY to
        // it.
        _totalSize = 520;

        _freeGems.text = GameUtil.ReplaceXX( I2.Loc.ScriptLocalization.freeGems, YCLib.Sdb.SdbManager.GetSdbOrNull<CommonSetting>().adReward );

        Instant = this;
        //===========================================================광고 제거
        if (!GameDataManager.userInfoCache.isRemovedAd)
        {
            // Takes the first id found for "remove"; an empty id list throws here.
            _removeAdCell = CreateShopCell(new ShopCellInfo()
            {
                cellType = ShopCellType.AdRemove,
                iconSprite = _removeAdSprite,
                productName = I2.Loc.ScriptLocalization.removeAdTitle,
                buttonText = string.Empty,
                productId = _removeAdProduct[0]
            });
        }
        //===========================================================광고 제거

        List<int> coinCost = YCLib.Sdb.SdbManager.GetSdbOrNull<CommonSetting>().costValues;
        // Sprites and cost values are read at the same position as the coin product ids, so
        // _coinSprites and costValues need at least as many entries as there are coin products.
        _coinCells = new ShopCell[_coinProducts.Length];
        for (int i = 0; i < _coinProducts.Length; ++i)
        {
            _coinCells[i] = CreateShopCell(new ShopCellInfo()
            {
                cellType = ShopCellType.Coin,
                iconSprite = _coinSprites[i],
                productName = GameUtil.ReplaceXX(I2.Loc.ScriptLocalization.Gems, coinCost[i]),
                buttonText = string.Empty,
                productId = _coinProducts[i]
            });
        }

        _iosRestoreButton.gameObject.SetActive(_isRestoreButtonVisible);
        if (!_isRestoreButtonVisible)
        {
            // Without the restore button, half a cell height is taken back; with _eachSizeY 100,
            // an ad cell and three coin cells give 520 + 400 − 50 = 870.
            _totalSize -= _eachSizeY * 0.5f;
        }
        _rectTrs.sizeDelta = new Vector2(_rectTrs.sizeDelta.x, _totalSize);

        _isPreInitDone = true;

        // Purchase results arrive through these events: coin purchases with a product index, ad
        // removal with no argument.
        BillingManager2.Instance.billingListener.OnBuyedCoin += OnBuyedCoin;
        BillingManager2.Instance.billingListener.OnBuyedRemoveAd += OnBuyedRemoveAd;

    }

    void IPopup.Init()
    {
        // Billing is started on every opening, but prices are read only until one full read
        // succeeds.
        InitProducts();
        UpdateProducts();

        // Loads a rewarded video ahead of time if none is ready, so AdButton has one to show.
        if (!AdManager.Instance.isLoadedRV)
        {
            AdManager.Instance.LoadedRV();
        }
        // NotEnoughGems must be called before the popup opens to change this title, and Release
        // clears the flag, so it lasts one opening.
        if (isNotEnoughGems)
        {
            _titleText.text = I2.Loc.ScriptLocalization.lackGemsTitle;
        }
        else
        {
            _titleText.text = I2.Loc.ScriptLocalization.storeTitle;
        }
    }

    void IPopup.Release()
    {
        isNotEnoughGems = false;
    }

    ShopCell CreateShopCell(ShopCellInfo shopCellInfo)
    {
        // The new cell goes at the current _spawnPosY, which then moves down one step while the
        // content grows by the same step.
        ShopCell instaniatedCell = Instantiate(_shopCellPrefab, _rectTrs);
        instaniatedCell.PreInit(shopCellInfo);

        instaniatedCell.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, _spawnPosY);
        _spawnPosY -= _eachSizeY;
        _totalSize += _eachSizeY;

        return instaniatedCell;
    }

    void OnBuyedCoin(int idx)
    {
        // idx indexes costValues, the same list that labelled the coin cells, so the coins added
        // match the cell that was bought.
        int buyedAmount = YCLib.Sdb.SdbManager.GetSdbOrNull<CommonSetting>().costValues[idx];
        CoinManager.instance.UpdateCoinUI(buyedAmount, coinEffectPos.position, 0.5f);
    }

    public void OnBuyedRemoveAd()
    {
        // UpdateProducts runs first, so a finished ad removal drops its cell and the banner; if
        // the flag is still off, the purchase is started again.
        UpdateProducts();

        if (GameDataManager.userInfoCache.isRemovedAd)
        {
            return;
        }

        BillingManager2.Instance.BuyItem(_removeAdProduct[0], ProductType.NonConsumable);
    }

    void UpdateProducts()
    {
        if (!_isPreInitDone)
        {
            return;
        }

        bool isRemovedAd = GameDataManager.userInfoCache.isRemovedAd;

        // Also hides the main menu's ad-removal button once the ad is removed.
        SceneManager.instant.sceneDic[SCENE_KIND.MAIN].GetComponent<MainMenu>().adRemoveBtn.gameObject.SetActive(!isRemovedAd);

        // Layout restarts from the base height and top position, then each remaining cell is
        // placed again; for example, _eachSizeY 100 with no ad cell, three coin cells and no
        // restore button gives 520 + 300 − 50 = 770, and the size set below is 790.
        _totalSize = 520f;
        _spawnPosY = _spawnStartY;
        if (_removeAdCell != null)
        {
            if (!isRemovedAd)
            {
                SetPositionCell(_removeAdCell);
            }
            else
            {
                // The removed-ad cell is destroyed and nulled, so later layouts skip it and it
                // never comes back in this popup.
                Destroy(_removeAdCell.gameObject);
                AdManager.Instance.ShowBanner(false);
                _removeAdCell = null;
            }
        }

        if (_coinCells != null)
        {
            for (int i = 0; i < _coinProducts.Length; ++i)
            {
                SetPositionCell(_coinCells[i]);
            }
        }

        if (!_isRestoreButtonVisible)
        {
            _totalSize -= _eachSizeY * 0.5f;
        }
        _rectTrs.sizeDelta = new Vector2(_rectTrs.sizeDelta.x, _totalSize + 20f);
    }

    void SetPositionCell(ShopCell cell)
    {
        cell.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, _spawnPosY);
        _spawnPosY -= _eachSizeY;
        _totalSize += _eachSizeY;
    }

    public void OnPressedRestroeButton()
    {
        BillingManager2.Instance.RestorePurchase();
    }

    /// <summary>
    /// Initialize billing
    /// </summary>
    public void InitProducts()
    {
        BillingManager2.Instance.InitBillingManager2();
        if (!_isLoadAllProduct)
        {
            LoadProducts();
        }
    }

    void LoadProducts()
    {
        string[] adPrices = BillingManager2.Instance.GetPriceByKeyword(ProductType.NonConsumable, "remove_ad");
        string[] coinPrices = BillingManager2.Instance.GetPriceByKeyword(ProductType.Consumable, "coin");

        // If either price list is missing, every button shows "unknown" and _isLoadAllProduct
        // stays false, so the next Init tries again.
        if (adPrices == null || coinPrices == null)
        {
            if (_removeAdCell != null)
            {
                _removeAdCell.SetPrice(null);
            }

            for (int i = 0; i < _coinProducts.Length; ++i)
            {
                _coinCells[i].SetPrice(null);
            }

            _isLoadAllProduct = false;
            return;
        }

        // The ad cell takes the first ad price, and only if one exists.
        if (_removeAdCell != null && adPrices.Length > 0)
        {
            _removeAdCell.SetPrice(adPrices[0]);
        }

        // coinPrices is read at each coin product's position and needs an entry for each of them.
        for (int i = 0; i < _coinProducts.Length; ++i)
        {
            _coinCells[i].SetPrice(coinPrices[i]);
        }
        _isLoadAllProduct = true;
    }

    public void AdButton()
    {
        AdManager.Instance.ShowRewradVideo(RewardPlacement.CoinReward);
    }

    public void GetFreeCoin()
    {
        // The reward is granted 0.1 s later through Invoke, measured in scaled time.
        Invoke("_GetFreeCoin", 0.1f);
    }

    public void _GetFreeCoin()
    {
        // Grants the adReward amount from the common setting, the same number shown in the
        // free-gems text set in PreInit.
        CoinManager.instance.UpdateCoinUI(YCLib.Sdb.SdbManager.GetSdbOrNull<CommonSetting>().adReward, coinEffectPos.position, 0.5f, 0.3f);
    }

    public void NotEnoughGems()
    {
        isNotEnoughGems = true;
    }
}
