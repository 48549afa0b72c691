/*
 * Holds the game's shared state as one scene-wide instance reached through the static field. This
 * includes the greeting and shield-code tables, the symbol key objects and their codes, the
 * message being typed, the current shield code, the one-bullet flag, the score and the game-phase
 * flags. Awake claims the static slot, Start fills the runtime collections, and Update ends the
 * game once enough good programs have died.
 */
using UnityEngine;
using System.Collections;

public class Dictionaries : MonoBehaviour
{
    // reference to the Dictionaries for public access
    public static Dictionaries dictionaries;

    // Greetings reference for programmless in different dictionaries
    [System.Serializable]
    public class Glossary
    {
        public string[] greetingsOK;
        public string[] greetingsKO;
    };
    public Glossary[] encyclopedia;

    // Shield codes for each type
    [System.Serializable]
    public class ShieldCodes
    {
        public string[] masterCodes;
        public string[] type0Codes;
        public string[] type1Codes;
        public string[] type2Codes;
        public string[] type3Codes;
        public string[] type4Codes;
        public string[] type5Codes;
    };
    public ShieldCodes shieldcodes;
    

    public GameObject[] symbolKeys;
    
    //codes of the symbol keys
    public char[] symbolKeyCodes = {'0','1','2','3','4','5','6','7','8','9','A','B','C','D','E','F'};

    //Stores the symbol keyboard active keys with the data in order
    public GameObject activeProgram;
    public char currentDictionary;
    public ArrayList currentDisplaySymbols;
    public string currentMessage;
    public string messageToSend;
    public string shieldCode = string.Empty;
    public bool bulletExists = false;
    
    public Texture2D cursorTexture;
    Vector2 hotSpot = Vector2.zero;
    CursorMode cursorMode = CursorMode.Auto;

    public int score = 0;
    public bool startGame = false; 
    public bool gameOver = false;
    public int killedGoodPrograms = 0;

    void Awake() {
        // The first instance to wake becomes the shared one, and any later copy destroys its whole
        // GameObject, so only one set of state is reachable.
        if (dictionaries == null)
        {
            dictionaries = this;
        }
        else if (dictionaries != this)
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start () {
        // Key order is whatever FindGameObjectsWithTag returns. Key i is matched to
        // symbolKeyCodes[i] by index, so there must be no more tagged keys than the 16 codes.
        symbolKeys = GameObject.FindGameObjectsWithTag("symbolKey");
        currentDisplaySymbols = new ArrayList();

        Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);

        score = 0;
    }

    void Update()
    {
        // A third killed good program pushes the counter past 2 and sets gameOver. Nothing in this
        // class clears the flag again.
        if (killedGoodPrograms > 2)
        {
            gameOver = true;
        }
    }
}
