/*
 * Fills this object's Text with the store's localized price for productID each time it is enabled.
 */
using UnityEngine.UI;
using FENLANO;

public class GetLocalPrice : UnityEngine.MonoBehaviour
{
    Text thisT;
    public In_App_Purchase_Manager iapM;
    public string productID;

    private void OnEnable()
    {
        thisT = GetComponent<Text>();
        thisT.text = "Buy: " + iapM.GetLocalizedPrice(productID);
    }

}
