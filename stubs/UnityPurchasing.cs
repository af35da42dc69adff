// Stand-in for Unity IAP's product types. Billing is not rebuilt: nothing here buys anything, and
// only a test's own call hands StoreManager a product.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        public ProductDefinition definition;
    }

    public class ProductDefinition
    {
        public string id;
    }
}
