/*
 * Passes pointer press and release on this UI object to the OnDown and OnUp events set in the
 * inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ButtonImage : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public UnityEvent OnDown;
    public UnityEvent OnUp;

    /// <summary>
    /// Unity calls this only when an EventSystem exists and this object is a raycast target.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        OnDown.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        OnUp.Invoke();
    }
    

}
