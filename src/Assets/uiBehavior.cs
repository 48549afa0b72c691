/*
 * Runs the flow from title screen to play to game over. The first key press hides the title art,
 * slides the keyboard to y = 7 over 0.8 seconds on a smootherstep curve, and sets startGame two
 * seconds later. When gameOver turns true, the slide is reversed and the end screen then shows the
 * score. After that, any key reloads the scene.
 */
using UnityEngine;
using System.Collections;

public class UIBehavior : MonoBehaviour {

    public GameObject titleScreen;
    public GameObject startAsset;
    public GameObject endAsset;
    public GameObject keyboardAsset;

    private bool enterKeyboard = false;

    private Vector3 keyboardStartPos;
    private Vector3 keyboardEndPos;

    /// <summary>
    /// How long to lerp between end and start
    /// </summary>
    private float currentLerpTime = 0f;
    private float lerpTime = .8f;
    private bool doGameOver = false;

    private bool reloadScene = false;

    // Use this for initialization
    void Start () {
        keyboardStartPos = keyboardAsset.transform.position;
        keyboardEndPos = keyboardStartPos;
        keyboardEndPos.y = 7;
    }

    // Update is called once per frame
    void Update()
    {
        if (!Dictionaries.dictionaries.startGame && Input.anyKeyDown) {
            titleScreen.SetActive(false);
            startAsset.SetActive(false);

            StartCoroutine(StartGameDelay(2f));
            enterKeyboard = true;
        }

        if (enterKeyboard)
        {
            currentLerpTime += Time.deltaTime;

            // get percentage of lerp completed
            float t = currentLerpTime / lerpTime;
            // Smootherstep 6t^5 - 15t^4 + 10t^3 gives 0.5 at t = 0.5 and 1 at t = 1. Vector3.Lerp
            // clamps its factor, so an overshoot on the last frame still lands exactly on the end
            // position.
            t = t * t * t * (t * (6f * t - 15f) + 10f);

            var pos = Vector3.Lerp(keyboardStartPos, keyboardEndPos, t);

            keyboardAsset.transform.position = pos;
            if (t >= 1)
            {
                enterKeyboard = false;
            }
        }

        if (Dictionaries.dictionaries.gameOver && !doGameOver) {
            doGameOver = true;

            // Swapping the endpoints lets the same slide code carry the keyboard back. Resetting
            // the time makes the slide start from zero.
            Vector3 temp = keyboardStartPos;
            keyboardStartPos = keyboardEndPos;
            keyboardEndPos = temp;

            currentLerpTime = 0f;
            enterKeyboard = true;

            StartCoroutine(GameOverDelay(2f));
        }

        // reloadScene only becomes true after the game-over delay, so keys pressed during the
        // outro are ignored.
        if (reloadScene && Input.anyKeyDown) {
            Application.LoadLevel(Application.loadedLevel);
        }
    }

    public IEnumerator StartGameDelay(float time) {
        yield return new WaitForSeconds(time);
        Dictionaries.dictionaries.startGame = true;
    }

    public IEnumerator GameOverDelay(float time) {
        yield return new WaitForSeconds(time);
        titleScreen.SetActive(true);
        endAsset.SetActive(true);
        endAsset.GetComponentInChildren<UnityEngine.UI.Text>().text = Dictionaries.dictionaries.score.ToString();
        reloadScene = true;
    }
}
