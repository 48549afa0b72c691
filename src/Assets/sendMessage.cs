using UnityEngine;
using System.Collections;

/// <summary>
/// Checks the typed message against the active program and decides whether it may pass the shield.
/// </summary>
public class SendMessage : MonoBehaviour {

    GameObject redBlink;
    GameObject shieldCodeDisplay;

    /// <summary>
    /// Audio clip that plays when sending a message to the program
    /// </summary>
    public AudioClip sendSound;

    // Use this for initialization
    void Start () {
        redBlink = GameObject.Find("redBlink");
        shieldCodeDisplay = GameObject.Find("shieldCodeDisplay");
    }
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Upon mouse click event, do this
    /// </summary>
    public void OnClick()
    {
        // Send the constructed message to the current active program
        if (Dictionaries.dictionaries.activeProgram != null && Dictionaries.dictionaries.currentDisplaySymbols.Count > 0)
        {
            // play the send sound
            GetComponent<AudioSource>().PlayOneShot(sendSound);

            // A programType outside 0 to 5 leaves this array empty.
            string[] shieldCodes = new string[0];
            int currentCode = -1;

            // decide which shield codes array to use
            switch(Dictionaries.dictionaries.activeProgram.GetComponent<ProgramBehavior>().programType)
            {
                case 0:
                    shieldCodes = Dictionaries.dictionaries.shieldcodes.type0Codes;
                break;
                case 1:
                    shieldCodes = Dictionaries.dictionaries.shieldcodes.type1Codes;
                break;
                case 2:
                    shieldCodes = Dictionaries.dictionaries.shieldcodes.type2Codes;
                break;
                case 3:
                    shieldCodes = Dictionaries.dictionaries.shieldcodes.type3Codes;
                break;
                case 4:
                    shieldCodes = Dictionaries.dictionaries.shieldcodes.type4Codes;
                    break;
                case 5:
                    shieldCodes = Dictionaries.dictionaries.shieldcodes.type5Codes;
                    break;
            }

            // find out if the message and dictionary match
            if (Dictionaries.dictionaries.currentDictionary.ToString() == Dictionaries.dictionaries.activeProgram.GetComponent<ProgramBehavior>().programType.ToString())
            {
                // check to see if messages matches any in dictionary
                for (int i = 0; i < Dictionaries.dictionaries.shieldcodes.masterCodes.Length; i++)
                {
                    // Each typeNCodes array must be at least as long as masterCodes. Entry i pairs
                    // with masterCodes[i], and the last match wins.
                    if (shieldCodes[i] == Dictionaries.dictionaries.messageToSend)
                    {
                        currentCode = i;
                    }
                }
                // if match is found
                if (currentCode != -1)
                {
                    // check if program can get nirvana
                    Dictionaries.dictionaries.activeProgram.GetComponent<ProgramBehavior>().accessGranted = Dictionaries.dictionaries.shieldCode == Dictionaries.dictionaries.shieldcodes.masterCodes[currentCode];
                }
            }

            Debug.Log("Message Sent: " + Dictionaries.dictionaries.messageToSend + " in dictionary " + Dictionaries.dictionaries.currentDictionary);

            // Clear the current message and constructed message
            Dictionaries.dictionaries.messageToSend = string.Empty;
            // Delete all current display symbols in message field
            foreach (GameObject tempSymbol in Dictionaries.dictionaries.currentDisplaySymbols)
            {
                Destroy(tempSymbol);
            }
            // Clear array for next message
            Dictionaries.dictionaries.currentDisplaySymbols.Clear();

            // A new shield code is drawn after every send.
            shieldCodeDisplay.GetComponent<ShieldCodeGenerator>().refreshShieldCode();
        }
    }

    void DoRedBlink(float duration)
    {
        redBlink.SetActive(true);
        StartCoroutine(Blink(duration));
    }

    //show red blink for x seconds
    private IEnumerator Blink(float time)
    {
        yield return new WaitForSeconds(time);

        redBlink.SetActive(false);
    }
}
