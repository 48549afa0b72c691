/*
 * Picks a random shield code from the master list, stores it in the shared state and shows it on
 * this object's Text, which stays hidden until the game starts. After that, Update swaps in a new
 * random code every codeRefreshTime seconds, and only that timed path resets the timer.
 */
using UnityEngine;

public class ShieldCodeGenerator : MonoBehaviour {

    /// <summary>
    /// Refresh rate for changing shield codes
    /// </summary>
    public float codeRefreshTime = 30;

    /// <summary>
    /// The time the last refresh occured
    /// </summary>
    private float startRefresh;

    // Use this for initialization
    void Start () {
        
        // Needs Dictionaries.Awake to have run and masterCodes to be non-empty. The integer
        // Random.Range excludes its upper bound, so every index it returns is valid.
        Dictionaries.dictionaries.shieldCode = Dictionaries.dictionaries.shieldcodes.masterCodes[Random.Range(0, Dictionaries.dictionaries.shieldcodes.masterCodes.Length)];

        gameObject.GetComponent<UnityEngine.UI.Text>().text = Dictionaries.dictionaries.shieldCode;
        gameObject.GetComponent<UnityEngine.UI.Text>().enabled = false;

        startRefresh = Time.time;
    }
	
	// Update is called once per frame
	void Update () {
        if (Dictionaries.dictionaries.startGame)
        {
            gameObject.GetComponent<UnityEngine.UI.Text>().enabled = true;

            if (Time.time - startRefresh > codeRefreshTime)
            {
                refreshShieldCode();
                startRefresh = Time.time;
            }
        }
    }

    public void refreshShieldCode()
    {
        // The new pick can repeat the old code.
        Dictionaries.dictionaries.shieldCode = Dictionaries.dictionaries.shieldcodes.masterCodes[Random.Range(0, Dictionaries.dictionaries.shieldcodes.masterCodes.Length)];
        gameObject.GetComponent<UnityEngine.UI.Text>().text = Dictionaries.dictionaries.shieldCode;

    }
}
