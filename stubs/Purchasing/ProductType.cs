// Stand-in for Unity IAP's product kinds (UnityEngine.Purchasing.ProductType).
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
    }
}
