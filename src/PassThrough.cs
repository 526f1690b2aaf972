/*
 * Forwards the pointer down, up, click and drag events it receives to the matching handlers found
 * on child, so input on this object reaches another object's component.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PassThrough : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IPointerClickHandler
{
    public GameObject child;

    IPointerDownHandler pointerDownHandler;
    IPointerUpHandler pointerUpHandler;
    IPointerClickHandler pointerClickHandler;
    IDragHandler dragHandler;

    /// <summary>
    /// Handlers are looked up once here; GetComponent returns the first component on child that
    /// implements each interface. A null child leaves all four handlers null, and events are then
    /// dropped.
    /// </summary>
    void Start()
    {
        if(child == null)
        {
            return;
        }
        pointerDownHandler = child.GetComponent<IPointerDownHandler>();
        pointerUpHandler = child.GetComponent<IPointerUpHandler>();
        pointerClickHandler = child.GetComponent<IPointerClickHandler>();
        dragHandler = child.GetComponent<IDragHandler>();
    }

    public void OnPointerDown(PointerEventData data)
    {
        if (pointerDownHandler != null)
        {
            pointerDownHandler.OnPointerDown(data);
        }
    }

    public void OnPointerUp(PointerEventData data)
    {
        if (pointerUpHandler != null)
        {
            pointerUpHandler.OnPointerUp(data);
        }
    }

    public void OnPointerClick(PointerEventData data)
    {
        if (pointerClickHandler != null)
        {
            pointerClickHandler.OnPointerClick(data);
        }
    }

    public void OnDrag(PointerEventData data)
    {
        if (dragHandler != null)
        {
            dragHandler.OnDrag(data);
        }
    }
}
