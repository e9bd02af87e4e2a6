/*
 * Binds a repair button and a close button to handlers; closing just hides this menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class RejectCustomizationMenu : MonoBehaviour
{
    [SerializeField] Button RepairBodyButton, CloseThisMenuButton;

    /// <summary>
    /// Start runs once, so reopening the menu adds no duplicate listeners.
    /// </summary>
    void Start()
    {
        RepairBodyButton.onClick.AddListener(RepairBody);
        CloseThisMenuButton.onClick.AddListener(Closethismenu);
    }//start

    void RepairBody()
    {

    }
    void Closethismenu()//to close this menu
    {
        this.gameObject.SetActive(false);
    }


}
