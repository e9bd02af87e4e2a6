/*
 * Flags a bay as not empty when a collider enters its trigger and empty when one leaves.
 */
using UnityEngine;

public class DeliveryBayCheck : MonoBehaviour
{
    [SerializeField] private VehiclesManager VehiclesMangScript;

    private int ThisbayIndex; // Store the bay index

    private void Awake()
    {
        // Sibling order sets the DeliveryBaysEmpty index, so bays must be ordered to match.
        ThisbayIndex = transform.GetSiblingIndex();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other)
        {
            VehiclesMangScript.PlayerStatusFile.DeliveryBaysEmpty[ThisbayIndex] = false;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other)
        {
            VehiclesMangScript.PlayerStatusFile.DeliveryBaysEmpty[ThisbayIndex] = true;
        }
    }
}
