using UnityEngine;
using System.Collections;

public class EraseDisplaySymbol : MonoBehaviour {

    /// <summary>
    /// Audio clip to play when clear is pressed
    /// </summary>
    public AudioClip clearSound;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Upon mouse click event, do this
    /// </summary>
    public void OnClick()
    {
        // The list is rebuilt from the scene tag instead of the tracked list.
        Dictionaries.dictionaries.currentDisplaySymbols = new ArrayList(GameObject.FindGameObjectsWithTag("displaySymbol"));

        // If no symbols are on screen, nothing is cleared, not even messageToSend.
        if (Dictionaries.dictionaries.currentDisplaySymbols.Count > 0)
        {
            //play clear sound
            GetComponent<AudioSource>().PlayOneShot(clearSound);

            // Delete all current display symbols in message field
            for (int i = 0; i < Dictionaries.dictionaries.currentDisplaySymbols.Count; i++)
            {
                Destroy((GameObject)Dictionaries.dictionaries.currentDisplaySymbols[i]);
            }
            // Clear the current message and constructed message
            Dictionaries.dictionaries.messageToSend = string.Empty;
            // Clear array for next message
            Dictionaries.dictionaries.currentDisplaySymbols.Clear();
        }
    }
}
