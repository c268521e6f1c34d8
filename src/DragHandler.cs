using UnityEngine;
using UnityEngine.EventSystems;

public class DragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// The item being dragged, null between drags.
    /// </summary>
    public static GameObject item;
    public bool isBought;

    Transform startParent;
    Vector3 startPosition;

    public void OnBeginDrag(PointerEventData eventData)
    {
        // An unbought shop item the coins can't pay for can't be taken; clearing pointerDrag
        // cancels the drag.
        if (!isBought && FindObjectOfType<CurrencyManager>().coins < GetComponent<Item>().cost)
        {
            eventData.pointerDrag = null;
            return;
        }
        item = gameObject;
        startParent = transform.parent;
        startPosition = transform.position;
        // Lifted out of its cell, so the cell is free and the drop reaches the cell under the
        // pointer, not this item or another tower.
        transform.SetParent(GameObject.Find("Canvas").transform);
        SetRaycasts(false);
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        SetRaycasts(true);
        // ItemSlot.OnDrop makes an empty cell its parent; otherwise it goes back.
        if (transform.parent.tag == "Cell")
        {
            transform.position = transform.parent.position;
            if (!isBought)
            {
                // Bought: a new unbought copy takes its place in the shop.
                FindObjectOfType<CurrencyManager>().coins -= GetComponent<Item>().cost;
                Instantiate(gameObject, startParent);
                isBought = true;
            }
        }
        else
        {
            transform.SetParent(startParent);
            transform.position = startPosition;
        }
        item = null;
    }

    // This item and every tower on the board.
    void SetRaycasts(bool value)
    {
        GameObject[] cells = GameObject.FindGameObjectsWithTag("Cell");
        foreach (GameObject cell in cells)
        {
            if (cell.transform.childCount > 0)
            {
                cell.GetComponentInChildren<CanvasGroup>().blocksRaycasts = value;
            }
        }
        GetComponent<CanvasGroup>().blocksRaycasts = value;
    }
}
