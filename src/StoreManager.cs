/*
 * Responds to a completed purchase by matching the product id; the one known id logs a message,
 * and any other id is logged as unrecognized.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class StoreManager : MonoBehaviour
{
    public void Fulfill(Product product)
    {
        if (product != null)
        {
            switch (product.definition.id)
            {
                case "WA.RS2.DisableAds":
                    Debug.Log("You Got Money!");
                    break;

                default:
                    Debug.Log(string.Format("Unrecognized productId \"{0}\"", product.definition.id));
                    break;
            }
        }
    }
}
