using UnityEngine;
using UnityEngine.UI;

public class DeliveryBaysFullMsg : MonoBehaviour
{
    [SerializeField] private Button CloseThisMenuButt; // The button is in the prefab

    // Start is called before the first frame update
    void Start()
    {
        CloseThisMenuButt.onClick.AddListener(CloseThisMenu);
    }

    private void CloseThisMenu()
    {
        // Only deactivates the message, so it can be shown again later.
        gameObject.SetActive(false);
    }
}
