using UnityEngine;
using UnityEngine.UI;
public class CashDisplay : MonoBehaviour
{
    public Text Cashtext;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Read every frame so saved changes show the next frame; a missing key shows 0.
        Cashtext.text = PlayerPrefs.GetInt(StaticVariables.Cash).ToString();
    }

}
