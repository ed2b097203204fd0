// Stand-in for the store's purchase manager (FENLANO.In_App_Purchase_Manager). It shows messages on
// its Text and reads prices from the scene's catalog; it sells nothing, so no purchase succeeds.
using UnityEngine;
using UnityEngine.UI;

namespace FENLANO
{
    public class In_App_Purchase_Manager : MonoBehaviour
    {
        public Text messageText;
        public string[] productIDs;
        public string[] prices;

        public void GiveMessage(string s)
        {
            messageText.text = s;
        }

        public string GetLocalizedPrice(string productID)
        {
            int i = System.Array.IndexOf(productIDs, productID);
            return i < 0 ? "" : prices[i];
        }
    }
}
