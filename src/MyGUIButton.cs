/*
 * A UI Button that logs pointer activity and tracks whether a press is in progress: press sets the
 * flag, release clears it, and enter and exit log only while it is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MyGUIButton : Button, IPointerDownHandler, IPointerUpHandler,IPointerEnterHandler,IPointerExitHandler
{

    /// <summary>
    /// True from pointer down until pointer up, so enter and exit during a drag log and hover alone
    /// stays silent.
    /// </summary>
    public bool hasBeenClicked;
    public bool isPressed;
    /// <summary>
    /// Each override calls the base Button handler first so the button keeps its normal pressed,
    /// highlight and click behaviour.
    /// </summary>
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        hasBeenClicked = true;
        Debug.Log(" Buttton Clicked");
     
        
    }  
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        if (hasBeenClicked == true)
        {
            Debug.Log("Button Touch Entered");
        }
        else
        {
            return;
        }
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (hasBeenClicked == true)
        {
            Debug.Log("Button Touch Exited");
        }
        else
        {
            return;
        }

    }
    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        hasBeenClicked = false;
        Debug.Log("Button Touch Cancelled");
    }
}
