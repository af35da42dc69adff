using UnityEngine;

//Classe de teste de compras antes de finalizar a parte de compras reais
public class TempBuyTest : MonoBehaviour
{
    /// <summary>
    /// Mirrors the NoAds pref: true when ads should show.
    /// </summary>
    public bool ads;

    // Start is called before the first frame update
    void Start()
    {
        //Tecnicamente uma forma bem porca de se salvar o estado de um toggle e fazer ele trabalhar
        if (PlayerPrefs.GetInt("NoAds") == 0)
        {
            ads = true;
        }
        if (PlayerPrefs.GetInt("NoAds") == 1)
        {
            ads = false;

        }
    }


    public void BuyCoins()
    {

    }

    public void NoAdsToggle()
    {

        //Toggle inverter estado de ads
        if (PlayerPrefs.GetInt("NoAds") == 0)
        {
            PlayerPrefs.SetInt("NoAds", 1);
            ads = false;
        }
        else if (PlayerPrefs.GetInt("NoAds") == 1)
        {
            PlayerPrefs.SetInt("NoAds", 0);
            ads = true;
        }

    }

}
