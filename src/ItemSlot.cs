/*
 * Makes a board cell a drop target for dragged tower items and saves the board after each wave.
 * OnDrop reads the item property. An empty cell yields null and adopts the dragged object. A
 * filled cell can merge instead: if the dragged item is bought and matches the occupant in type
 * and in a level below 6, it charges the tower's upgradeCost, destroys the dragged item and
 * upgrades the occupant. Update watches WaveSpawner.EnemiesAlive and, when a wave ends, writes the
 * cell's type code and level to PlayerPrefs under the cell's object name.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemSlot : MonoBehaviour, IDropHandler
{
    /// <summary>
    /// Plays the NotEnoughMoney clip when a merge cannot be paid for.
    /// </summary>
    public Animator anim;
    WaveSpawner ws;
    /// <summary>
    /// Starts true so nothing is written before the first wave; Update clears it while enemies are
    /// alive.
    /// </summary>
    private bool saved = true;

    // Start is called before the first frame update
    void Start()
    {
        ws = FindObjectOfType<WaveSpawner>();
    }

    /// <summary>
    /// Reading this property has side effects: besides reporting the occupant, it performs the
    /// merge, spending coins and destroying the dragged object. It also needs DragHandler.item set
    /// whenever the cell has a child.
    /// </summary>
    public GameObject item
    {
        get
        {
            if (transform.childCount > 0)
            {
                // A merge needs all four: same type, same level, a dragged item already bought,
                // and a level under 6. A shop item dropped on a matching one therefore only yields
                // the occupant.
                if (GetComponentInChildren<Item>().type.Equals(DragHandler.item.GetComponent<Item>().type) && GetComponentInChildren<Item>().level == DragHandler.item.GetComponent<Item>().level && DragHandler.item.GetComponent<DragHandler>().isBought && DragHandler.item.GetComponent<Item>().level<6)
                {
                    // The price comes from the dragged item's tower component; both items share a
                    // level, so it equals the occupant's price. Two level 2 Black items cost 200
                    // coins to merge into level 3.
                    switch (DragHandler.item.GetComponent<Item>().type)
                    {
                        case "Black":
                            if(FindObjectOfType<CurrencyManager>().coins>=DragHandler.item.GetComponentInChildren<Black>().upgradeCost)
                            {
                                FindObjectOfType<CurrencyManager>().coins -= DragHandler.item.GetComponentInChildren<Black>().upgradeCost;
                                // The dragged object goes and the cell's own item rises one level.
                                Destroy(DragHandler.item);
                                GetComponentInChildren<Item>().Upgrade();
                                // Restores raycast blocking on the item in every occupied cell and
                                // on this one, so they receive pointer events again.
                                GameObject[] cells = GameObject.FindGameObjectsWithTag("Cell");
                                foreach (GameObject cell in cells)
                                {
                                    if (cell.transform.childCount > 0)
                                    {
                                        cell.GetComponentInChildren<CanvasGroup>().blocksRaycasts = true;
                                    }
                                }
                                GetComponentInChildren<CanvasGroup>().blocksRaycasts = true;
                                
                                // Returning the occupant rather than null keeps OnDrop from
                                // reparenting the destroyed item.
                                return transform.GetChild(0).gameObject;
                            }
                            // Falls through to the shared return below, so a failed merge leaves
                            // the dragged item's parent unchanged as well.
                            anim.Play("NotEnoughMoney");
                            break;
                        case "Yellow":
                            if (FindObjectOfType<CurrencyManager>().coins >= DragHandler.item.GetComponentInChildren<Yellow>().upgradeCost)
                            {
                                FindObjectOfType<CurrencyManager>().coins -= DragHandler.item.GetComponentInChildren<Yellow>().upgradeCost;
                                Destroy(DragHandler.item);
                                GetComponentInChildren<Item>().Upgrade();
                                GameObject[] cells = GameObject.FindGameObjectsWithTag("Cell");
                                foreach (GameObject cell in cells)
                                {
                                    if (cell.transform.childCount > 0)
                                    {
                                        cell.GetComponentInChildren<CanvasGroup>().blocksRaycasts = true;
                                    }
                                }
                                GetComponentInChildren<CanvasGroup>().blocksRaycasts = true;
                                return transform.GetChild(0).gameObject;
                            }
                            anim.Play("NotEnoughMoney");
                            break;
                        case "Red":
                            if (FindObjectOfType<CurrencyManager>().coins >= DragHandler.item.GetComponentInChildren<Red>().upgradeCost)
                            {
                                FindObjectOfType<CurrencyManager>().coins -= DragHandler.item.GetComponentInChildren<Red>().upgradeCost;
                                Destroy(DragHandler.item);
                                GetComponentInChildren<Item>().Upgrade();
                                GameObject[] cells = GameObject.FindGameObjectsWithTag("Cell");
                                foreach (GameObject cell in cells)
                                {
                                    if (cell.transform.childCount > 0)
                                    {
                                        cell.GetComponentInChildren<CanvasGroup>().blocksRaycasts = true;
                                    }
                                }
                                GetComponentInChildren<CanvasGroup>().blocksRaycasts = true;
                                return transform.GetChild(0).gameObject;
                            }
                            anim.Play("NotEnoughMoney");
                            break;
                        case "Blue":
                            if (FindObjectOfType<CurrencyManager>().coins >= DragHandler.item.GetComponentInChildren<Blue>().upgradeCost)
                            {
                                FindObjectOfType<CurrencyManager>().coins -= DragHandler.item.GetComponentInChildren<Blue>().upgradeCost;
                                Destroy(DragHandler.item);
                                GetComponentInChildren<Item>().Upgrade();
                                GameObject[] cells = GameObject.FindGameObjectsWithTag("Cell");
                                foreach (GameObject cell in cells)
                                {
                                    if (cell.transform.childCount > 0)
                                    {
                                        cell.GetComponentInChildren<CanvasGroup>().blocksRaycasts = true;
                                    }
                                }
                                GetComponentInChildren<CanvasGroup>().blocksRaycasts = true;
                                return transform.GetChild(0).gameObject;
                            }
                            anim.Play("NotEnoughMoney");
                            break;
                    }
                }
                // A non-matching occupant still makes the cell count as taken.
                return transform.GetChild(0).gameObject;
            }
            return null;
        }
    }
    public void OnDrop(PointerEventData eventData)
    {
        // Only an empty cell adopts the dragged item.
        if (!item)
        {
            DragHandler.item.transform.SetParent(transform);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The save runs once, on the first frame EnemiesAlive reads zero after being positive, not
        // on every idle frame.
        if(ws.EnemiesAlive > 0)
        {
            saved = false;
        }
        else
        {
            if (!saved)
            {
                saved = true;
                SaveBoard();
            }
        }
    }

    private void SaveBoard()
    {
        // Codes under the cell name: 0 empty, 1 Black, 2 Red, 3 Blue, 4 Yellow, with the level
        // under name + "lvl". An empty cell leaves any earlier lvl key in place.
        if(transform.childCount == 0)
        {
            PlayerPrefs.SetInt(gameObject.name, 0);
        }
        else
        {
        // A type outside the four cases writes nothing, so the cell keeps its previous code.
        switch (GetComponentInChildren<Item>().type)
        {
            case "Black":
                PlayerPrefs.SetInt(gameObject.name,1);
                PlayerPrefs.SetInt(gameObject.name + "lvl", GetComponentInChildren<Item>().level);
                break;
            case "Red":
                    PlayerPrefs.SetInt(gameObject.name, 2);
                    PlayerPrefs.SetInt(gameObject.name + "lvl", GetComponentInChildren<Item>().level);
                    break;
            case "Blue":
                    PlayerPrefs.SetInt(gameObject.name, 3);
                    PlayerPrefs.SetInt(gameObject.name + "lvl", GetComponentInChildren<Item>().level);
                    break;
            case "Yellow":
                    PlayerPrefs.SetInt(gameObject.name, 4);
                    PlayerPrefs.SetInt(gameObject.name + "lvl", GetComponentInChildren<Item>().level);
                break;
        }
        }
    }
}
