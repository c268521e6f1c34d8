/*
 * Holds a tower item's type, level and shop cost, and shows the visual child for its level, where
 * level n uses levels[n - 1]. While unbought, it shows the cost and greys out when coins fall
 * short. ItemSlot calls Upgrade on a merge.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item : MonoBehaviour
{
    public string type;

    public int level;
    public int cost;
    Text costText;
    public GameObject[] levels;

    GameManager gm;

    public Color baseColor;

    // Start is called before the first frame update
    void Start()
    {
        costText = transform.parent.GetComponentInChildren<Text>();
        gm = FindObjectOfType<GameManager>();
        levels[level-1].gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (!GetComponent<DragHandler>().isBought)
        {
            costText.text = cost.ToString();

            if (FindObjectOfType<CurrencyManager>().coins >= cost)
            {
                GetComponent<Image>().color = baseColor;
            }
            else
            {
                GetComponent<Image>().color = new Color(0.6f,0.6f,0.6f,1);
            }
        }
    }

    public void Upgrade()
    {
        // Only levels 1 to 5 can rise, so 6 is the cap and levels needs at least six entries.
        if (level + 1 < 7)
        {
            levels[level-1].gameObject.SetActive(false);
            level++;
            levels[level-1].gameObject.SetActive(true);
        }
    }
}
