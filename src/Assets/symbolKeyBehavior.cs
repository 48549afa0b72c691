using UnityEngine;

public class SymbolKeyBehavior : MonoBehaviour {

    GameObject display;

    /// <summary>
    /// Audio clip to play when symbol key is pressed
    /// </summary>
    public AudioClip pressSymbolKeySound;

    // Use this for initialization
    void Start () {

        display = GameObject.Find("display");
    }
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Upon mouse click event, do this
    /// </summary>
    public void onClick()
    {
        // play symbol key click sound
        if (Dictionaries.dictionaries.currentDictionary != '\0') {
            GetComponent<AudioSource>().PlayOneShot(pressSymbolKeySound);

            // Place current key's symbol into display bar
            int symbolOffset = Dictionaries.dictionaries.currentDisplaySymbols.Count;

            // do not display more than 4 symbols
            if (symbolOffset < 4)
            {
                // Move current messages to the left
                for (int i = 0; i < Dictionaries.dictionaries.currentDisplaySymbols.Count; i++)
                {
                    ((GameObject)Dictionaries.dictionaries.currentDisplaySymbols[i]).transform.position += Vector3.left * 30;
                }

                var symbol = Instantiate(Resources.Load("Prefabs/displaySymbol", typeof(GameObject)), display.transform.position + new Vector3(40, 0, 0), Quaternion.identity) as GameObject;
                symbol.transform.SetParent(display.transform);
                // For example, dictionary '2' and key name 'A' load "Symbols/screen_2A".
                symbol.GetComponentInChildren<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Symbols/screen_" + Dictionaries.dictionaries.currentDictionary + this.name);

                Dictionaries.dictionaries.currentDisplaySymbols.Add(symbol);
            }

            // Appended even when the display already holds four symbols.
            Dictionaries.dictionaries.messageToSend += this.name;
        }
    }
}
