/*
 * Shows a small popup: its buy button hands the purchase to the customization scene manager's
 * BuyPaintShop, and its close button only hides the popup's own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyPaintShopMsgMenu : MonoBehaviour
{
    [SerializeField]
    Button BuyPaintShopButton;
    [SerializeField]
    Button CloseThisMenuButton;


    [SerializeField]
    CustomizationSceneManager CustomizationManagerScript;

    // Start is called before the first frame update
    void Start()
    {
        BuyPaintShopButton.onClick.AddListener(() => BuyPaintShop());
        CloseThisMenuButton.onClick.AddListener(() => Closethismenu());
    }

    void BuyPaintShop() {
        CustomizationManagerScript.BuyPaintShop();
    }
    void Closethismenu() {
        // The listeners stay attached while the object is inactive, so reopening the popup needs
        // no new wiring.
        this.gameObject.SetActive(false);
    }
}
