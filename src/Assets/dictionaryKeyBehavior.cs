using UnityEngine;
using System;

/// <summary>
/// Picking a dictionary clears the typed message and reshuffles which code each symbol key types.
/// </summary>
public class DictionaryKeyBehavior : MonoBehaviour {

    /// <summary>
    /// Id for the key. This key will be the dictionary that 
    /// corresponds to this Id. For example if key with Id '2' will
    /// return dictionary 2 and set all available keys to code 2.
    /// </summary>
    public char keyId;

    /// <summary>
    /// Audio clip to play when a dictionary key is pressed
    /// </summary>
    public AudioClip pressDictionaryKeySound;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Upon mouse click event, do this
    /// </summary>
    public void onClick()
    {
        // Play sound for click
        GetComponent<AudioSource>().PlayOneShot(pressDictionaryKeySound);

        // shuffle the codes for symbols
        shuffleSymbolKeyCodes();

        // Clear the current message and constructed message
        Dictionaries.dictionaries.messageToSend = string.Empty;

        // Delete all current display symbols in message field
        foreach (GameObject tempSymbol in Dictionaries.dictionaries.currentDisplaySymbols)
        {
            // Symbols already typed belong to the old dictionary, so they are removed along with
            // messageToSend.
            Destroy(tempSymbol);
        }
        // Clear array for next message
        Dictionaries.dictionaries.currentDisplaySymbols.Clear();

        // Set the current dictionary to this key's ID
        Dictionaries.dictionaries.currentDictionary = keyId;
        // Set symbol keys to new mappings
        for (int i = 0; i < Dictionaries.dictionaries.symbolKeys.Length; i++)
        {
            // The key's name is the code that SymbolKeyBehavior appends to the message, so the
            // shuffle changes what each key types.
            Dictionaries.dictionaries.symbolKeys[i].name = Dictionaries.dictionaries.symbolKeyCodes[i].ToString();
            // Sprite path is dictionary id plus code. For example, key '2' with code 'A' loads
            // "Symbols/keyboard_2A".
            Dictionaries.dictionaries.symbolKeys[i].GetComponentInChildren<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Symbols/keyboard_" + keyId + Dictionaries.dictionaries.symbolKeys[i].name);
        }
        
    }

    /// <summary>
    /// Uses Fisher-Yates algorithm to shuffle the symbol key codes
    /// </summary>
    private void shuffleSymbolKeyCodes()
    {
        var n = Dictionaries.dictionaries.symbolKeyCodes.Length;
        while (n > 1)
        {
            n--;
            // k runs from 0 to n inclusive, because the int Range max is exclusive. This gives an
            // unbiased shuffle.
            var k = UnityEngine.Random.Range(0, n + 1);
            var value = Dictionaries.dictionaries.symbolKeyCodes[k];
            Dictionaries.dictionaries.symbolKeyCodes[k] = Dictionaries.dictionaries.symbolKeyCodes[n];
            Dictionaries.dictionaries.symbolKeyCodes[n] = value;
        }
    }
}
