/*
 * Binds a buy-cash button and a close button; closing deactivates this menu's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class RejectPurchaseMenu : MonoBehaviour
{
    [SerializeField]Button BuyCashButton, CloseThisMenuButton;

    /// <summary>
    /// Start runs once, so showing the menu again never stacks listeners.
    /// </summary>
    void Start()
    {
        BuyCashButton.onClick.AddListener(BuyCash);
        CloseThisMenuButton.onClick.AddListener(Closethismenu);
    }//start

    void BuyCash()
    {

    }
    void Closethismenu()//to close this menu
    {
        this.gameObject.SetActive(false);
    }


}
