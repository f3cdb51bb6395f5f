/*
 * StoreSource pairs a theme colour with an icon. ShopCell shows one store product: PreInit copies
 * the icon, name, button text, product id and cell type from a ShopCellInfo, SetPrice later
 * replaces the button text, and a press asks BillingManager2 to buy the product.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

[System.Serializable]
public class StoreSource
{
    public Color themeColor;
    public Sprite iconSource;
}

public class ShopCell : MonoBehaviour
{
    [SerializeField]
    Image _cellIcon;

    [SerializeField]
    public Text _productText;
    [SerializeField]
    Text _buttonText;
    [SerializeField]
    ShopCellType _cellType;

    string _productId;
    
    public void PreInit( ShopCellInfo shopCellInfo )
    {
        _cellIcon.sprite = shopCellInfo.iconSprite;
        _productText.text = shopCellInfo.productName;
        _buttonText.text = shopCellInfo.buttonText;
        _productId = shopCellInfo.productId;
        _cellType = shopCellInfo.cellType;
    }

    public void SetPrice( string price )
    {
        // A null or empty price shows "unknown", which is what StorePopup passes when prices could
        // not be read.
        _buttonText.text = string.IsNullOrEmpty( price ) ? "unknown" : price;
    }

    public virtual void OnPressedCellButton()
    {
        // Ad removal is bought as non-consumable and coins as consumable; any other cell type
        // throws.
        switch( _cellType )
        {
        case ShopCellType.AdRemove:
            BillingManager2.Instance.BuyItem(_productId, ProductType.NonConsumable);
            break;
        case ShopCellType.Coin:
            BillingManager2.Instance.BuyItem(_productId, ProductType.Consumable);
            break;
        default:
            throw new System.ArgumentOutOfRangeException();
        }
    }
}
