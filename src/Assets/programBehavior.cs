using UnityEngine;
using System.Collections;

/// <summary>
/// A program travels toward the shield and ends one of three ways: shot, blown up by the shield, or
/// faded out in nirvana.
/// </summary>
public class ProgramBehavior : MonoBehaviour {

    /// <summary>
    /// Returns whether the program may pass the shield
    /// </summary>
    public bool accessGranted = false;

    private bool isVirus = false;
    public int programType;
    private string greeting;
    private bool inNirvana = false;
    private bool deadByShield = false;
    private bool deadByBullet = false;

    /// <summary>
    /// This is the size of the symbol space
    /// </summary>
    private const float symbolOffset = 0.375f;

    /// <summary>
    /// The display message of the program, holds a collection
    /// of symbols to represent a greeting
    /// </summary>
    public Canvas bubble;

    /// <summary>
    /// Sound to play when program enters shield
    /// </summary>
    public AudioClip enterShieldSound;

    /// <summary>
    /// Sound to play when program explodes in nirvana
    /// </summary>
    public AudioClip nirvanaSound;

    /// <summary>
    /// Sound to play when program is hit by bullet
    /// </summary>
    public AudioClip bulletExplosionSound;

    public AudioClip programTalkingSound;

    // Use this for initialization
    void Start () {
        // Start and end sizes for the nirvana fade. The program grows by a random 1.1 to 1.5
        // times.
        startSize = gameObject.transform.localScale;

        float scale = Random.Range(1.1f, 1.5f);
        endSize = startSize * scale;

        // make the bubble straight
        Quaternion z = GetComponentInChildren<RectTransform>().localRotation;
        // Negating the z component of the parent's rotation cancels its turn about z, so the
        // bubble reads level.
        z.z = -transform.localRotation.z;
        GetComponentInChildren<RectTransform>().localRotation = z;

        // 0 to 5 inclusive. This matches the six typeNCodes arrays in SendMessage and the
        // encyclopedia entries.
        programType = Random.Range(0,6);
        isVirus = Random.Range(0, 2) == 0;
        // Viruses start able to pass the shield and good programs start blocked. Only a matching
        // message in SendMessage changes this.
        accessGranted = isVirus;

        greeting = isVirus
            ? Dictionaries.dictionaries.encyclopedia[programType].greetingsKO[Random.Range(0, Dictionaries.dictionaries.encyclopedia[programType].greetingsKO.Length)]
            : Dictionaries.dictionaries.encyclopedia[programType].greetingsOK[Random.Range(0, Dictionaries.dictionaries.encyclopedia[programType].greetingsOK.Length)];

        //create the letters
        for (int i = 0; i<greeting.Length; i++)
        {
            // Letters are centred on the bubble 0.375 apart. With 4 letters, the x offsets are
            // -0.5625, -0.1875, 0.1875 and 0.5625.
            var letter = Instantiate(Resources.Load("Prefabs/symbol", typeof(GameObject)), bubble.transform.position + new Vector3(-(greeting.Length - 1) * symbolOffset / 2 + symbolOffset * i, 0, 0), Quaternion.identity) as GameObject;
            letter.transform.parent = bubble.transform;
            // For example, type 3 with the character 'A' loads "Symbols/bubble_3A".
            letter.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Symbols/bubble_" + programType + greeting[i]);
        }
        // Hidden until the program is clicked.
        bubble.gameObject.SetActive(false);

        // initial position
        Vector3 temp = transform.position;
        // Depth follows height so overlapping programs sort the same way. For example, y = 2 gives
        // z = 0.2.
        temp.z = temp.y * .1f;
        transform.position = temp;
	}

    private float currentLerpTime = 0f;
    private float lerpTime = 1f;

    private float startAlpha = 1;
    private float endAlpha = 0;

    private bool lerpDeath = false;
    private Vector3 startSize;
    private Vector3 endSize;

    // Update is called once per frame
    void Update()
    {
        // only lerp death when hit by good firework
        if (lerpDeath)
        {
            // get elapsed lerp-time
            currentLerpTime += Time.deltaTime;
            // Clamping lets the percentage reach exactly 1, so alpha lands exactly on endAlpha,
            // which the destroy check below relies on.
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            // get percentage of lerp completed
            float percentageComplete = currentLerpTime / lerpTime;

            // clone color sprite color
            Color spriteColor = gameObject.GetComponent<SpriteRenderer>().color;

            // interpolate alpha and color (which defaults to white)
            spriteColor.a = Mathf.Lerp(startAlpha, endAlpha, percentageComplete);

            // clone scale and inerpolate size of sprite
            var scale = Vector3.Lerp(startSize, endSize, percentageComplete);

            // apply color back to object
            gameObject.GetComponent<SpriteRenderer>().color = spriteColor;

            // apply size back to object
            gameObject.transform.localScale = scale;

            // destroy the virus after a certain amount of time, program is deads
            if (spriteColor.a == endAlpha)
            {
                // Reached only after the full fade, when Lerp(1, 0, 1) gives exactly 0.
                Destroy(gameObject);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // explode immediately if blocking wrong program
        if (collider.tag == "shield")
        {
            // A program blocked by the shield explodes and costs a point, unless a bullet already
            // claimed it.
            if (!(accessGranted) && !(deadByBullet))
            {
                deadByShield = true;
                StartCoroutine(CreateShieldExplosion(this.gameObject, 1));
                this.gameObject.GetComponent<SpriteRenderer>().enabled = false;

                GetComponent<AudioSource>().PlayOneShot(bulletExplosionSound);

                Dictionaries.dictionaries.score -= 1;
            }
            else
            {
                GetComponent<AudioSource>().PlayOneShot(enterShieldSound);
                // Once inside the shield, the program can no longer be shot.
                inNirvana = true;
                bubble.GetComponent<Canvas>().enabled = false;
            }
        }
        else if (collider.tag == "bullet")
        {
            // Bullets pass through programs that are already inside the shield or were destroyed
            // by it.
            if (!inNirvana && !deadByShield)
            {
                deadByBullet = true;

                GetComponent<AudioSource>().PlayOneShot(bulletExplosionSound);
                // The coroutine runs up to its first yield now, so it reads the bullet's position
                // before the Destroy below.
                StartCoroutine(CreateDestroyExplosion(collider.gameObject, 1f));
                Destroy(collider.gameObject);
                // Frees the single-bullet slot so CoreSpawnBullet can fire again.
                Dictionaries.dictionaries.bulletExists = false;
                this.gameObject.GetComponent<SpriteRenderer>().enabled = false;

                // Shooting a virus scores +1, and shooting a good program scores -1.
                if (isVirus)
                {
                    Dictionaries.dictionaries.score += 1;
                }
                else
                {
                    Dictionaries.dictionaries.score -= 1;
                }

            }
        }
        else if (collider.tag == "nirvana")
        {
            GetComponent<AudioSource>().PlayOneShot(nirvanaSound);
            lerpDeath = true;

            // GAME OVER:
            if (isVirus)
            {
                // A virus reaching nirvana ends the game at once, and a good program scores +1.
                Dictionaries.dictionaries.gameOver = true;
            }
            else
            {
                Dictionaries.dictionaries.score += 1;
            }
        }
    }

    void OnMouseDown()
    {
        // Set currently active program for messaging
        Dictionaries.dictionaries.activeProgram = gameObject;

        // Show this program's bubble
        // First disappear all other bubbles
        GameObject[] programs = GameObject.FindGameObjectsWithTag("program");
        foreach (GameObject program in programs)
        {
            // Dying programs are skipped because the explosion coroutines destroy their bubbles.
            if (program != gameObject && !program.GetComponent<ProgramBehavior>().deadByBullet && !program.GetComponent<ProgramBehavior>().deadByShield && !program.GetComponent<ProgramBehavior>().inNirvana)
            {
                program.gameObject.GetComponent<ProgramBehavior>().bubble.gameObject.SetActive(false);
            }
        }


        // The talking sound plays only when the bubble is newly shown, not on repeat clicks.
        if (!bubble.gameObject.activeSelf)
        {
            GetComponent<AudioSource>().PlayOneShot(programTalkingSound);
        }

        // Then enable this program's bubble
        bubble.gameObject.SetActive(true);
    }

    /// <summary>
    /// Creates explosion when hit by bad projectile
    /// </summary>
    /// <param name="bullet">bullet to explode</param>
    /// <param name="time">time to delay before bullet destruction</param>
    /// <returns></returns>
    public IEnumerator CreateDestroyExplosion(GameObject bullet, float time)
    {
        // increment dead program counter
        if (!isVirus)
        {
            // Counts toward the game-over limit in Dictionaries.Update, which trips on the third
            // kill.
            Dictionaries.dictionaries.killedGoodPrograms++;
        }

        // destroy the bubble
        Destroy(bubble.gameObject);

        var bulletExplosion = Instantiate(Resources.Load("Prefabs/bulletExplosion", typeof(GameObject)), bullet.transform.position, Quaternion.identity) as GameObject;

        yield return new WaitForSeconds(time);

        Destroy(bulletExplosion);
        Destroy(gameObject);
    }

    /// <summary>
    /// Creates explosion for bad program, when good program hits shield
    /// </summary>
    /// <param name="program">program to explode</param>
    /// <param name="time">time to delay before program destruction</param>
    /// <returns></returns>
    public IEnumerator CreateShieldExplosion(GameObject program, float time)
    {
        // increment dead program counter
        if (!isVirus)
        {
            // The same counter as when shooting, so shield kills of good programs also count
            // toward game over.
            Dictionaries.dictionaries.killedGoodPrograms++;
        }

        // destroy the bubble
        Destroy(bubble.gameObject);

        var programExplosion = Instantiate(Resources.Load("Prefabs/programExplosion", typeof(GameObject)), program.transform.position, Quaternion.identity) as GameObject;

        yield return new WaitForSeconds(time);

        Destroy(programExplosion);
        Destroy(gameObject);
    }
}
