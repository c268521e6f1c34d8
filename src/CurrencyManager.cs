using UnityEngine;
using UnityEngine.UI;

public class CurrencyManager : MonoBehaviour
{
    public int coins;
    public Text coinsText;

    // Update is called once per frame
    void Update()
    {
        coinsText.text = coins.ToString();
    }
}
