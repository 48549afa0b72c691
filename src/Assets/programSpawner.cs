using UnityEngine;

public class ProgramSpawner : MonoBehaviour {

    /// <summary>
    /// Destination of the projectile that will be spawned
    /// </summary>
    public GameObject destination;

    /// <summary>
    /// Maximum speed that the program can move from the start to end
    /// </summary>
    public float maxProgramSpeed = 0.5f;

    /// <summary>
    /// Minimum speed that the program can move from the start to the end
    /// </summary>
    public float minProgramSpeed = 0.1f;

    /// <summary>
    /// The spawn rate time minimum in seconds
    /// </summary>
    public float minSpawnTime = 10.0f;

    /// <summary>
    /// The spawn rate time max in seconds
    /// </summary>
    public float maxSpawnTime = 25.0f;

    /// <summary>
    /// Incremented after each spawn. SpawnProgram adds one more, so the names start at "program1".
    /// </summary>
    private int programCount;

    public GameObject core;

    /// <summary>
    /// Next spawn time
    /// </summary>
    private float nextSpawnTime;

    /// <summary>
    /// The time of the last spawn
    /// </summary>
    private float lastSpawnTime;

    void Start() {
        // The core starts at 1% of its size and grows to full size after the first key press on
        // the title screen.
        coreStartSize = Vector3.one * 0.01f;
        core.transform.localScale = coreStartSize;
        coreEndSize = Vector3.one;
    }

    private bool spawnCore = false;
    private Vector3 coreStartSize;
    private Vector3 coreEndSize;
    private float currentLerpTime = 0f;
    private float lerpTime = .8f;
    bool destroyCore;
    void Update()
    {
        // check to see if it is time to spawn a new program
        if (Dictionaries.dictionaries.startGame && !Dictionaries.dictionaries.gameOver && Time.time - lastSpawnTime >= nextSpawnTime)
        {
            // Post-increment passes the old count. The next spawn time is re-rolled inside
            // SpawnProgram.
            SpawnProgram(programCount++);
        }

        if (!Dictionaries.dictionaries.startGame && Input.anyKeyDown) {
            spawnCore = true;
        }

        if (spawnCore) {
            core.SetActive(true);
            currentLerpTime += Time.deltaTime;

            // get percentage of lerp completed
            float t = currentLerpTime / lerpTime;
            // Smootherstep 6t⁵ − 15t⁴ + 10t³ eases both ends. For example, t = 0.5 gives 0.5. Past
            // t = 1 it overshoots, but Vector3.Lerp clamps t.
            t = t * t * t * (t * (6f * t - 15f) + 10f);

            // clone scale and inerpolate size of sprite
            var scale = Vector3.Lerp(coreStartSize, coreEndSize, t);

            // apply size back to object
            core.transform.localScale = scale;

            if (t >= 1) {
                spawnCore = false;
            }
        }

        // After Destroy, core compares equal to null, which stops this block on later frames.
        if (destroyCore && core != null)
        {
            currentLerpTime += Time.deltaTime;

            // get percentage of lerp completed
            float t = currentLerpTime / lerpTime;
            t = t * t * t * (t * (6f * t - 15f) + 10f);

            // clone scale and inerpolate size of sprite
            var scale = Vector3.Lerp(coreStartSize, coreEndSize, t);

            // apply size back to object
            core.transform.localScale = scale;

            if (t >= 1)
            {
                Destroy(core);
            }
        }

        // Runs once. It reuses the spawn timer and lerps from the current size to 100 times that
        // size over 0.8 seconds before the core is destroyed.
        if (Dictionaries.dictionaries.gameOver && !destroyCore) {
            coreStartSize = core.transform.localScale;
            coreEndSize = coreStartSize * 100;
            currentLerpTime = 0f;
            destroyCore = true;
        }
    }

    /// <summary>
    /// Spawn program and assign sprites
    /// </summary>
    /// <param name="programNumber"></param>
    public void SpawnProgram(int programNumber)
    {
        // Program names are 1-based.
        programNumber++;
        // create a new program object
        var program = Instantiate(Resources.Load("Prefabs/program", typeof(GameObject)), transform.position + new Vector3(0, Random.Range(-3f,3f), 0), Quaternion.identity) as GameObject;

        // give move a ADDITIONAL random position for target (makes it so that spawns aren't all in a line)
        Vector2 move = destination.transform.position + 
            new Vector3(0, Random.Range(-1f,1f), 0)
            - program.transform.position;
        
        // normalize move and then multiply by speed to get velocity in unit increments
        move.Normalize();
        // The speed is in units per second because it is applied as velocity, not per frame.
        move = move * Random.Range(minProgramSpeed, maxProgramSpeed);
        program.GetComponent<Rigidbody2D>().velocity = move;

        // rotate sprite to face it's direction
        float angle = Mathf.Atan2(move.y, move.x) * Mathf.Rad2Deg;
        // Turns the sprite so it faces its direction of travel.
        program.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        // record time of this spawn
        lastSpawnTime = Time.time;

        // set new spawn time (time between min and max spawn time)
        nextSpawnTime = Random.Range(minSpawnTime, maxSpawnTime);

        // name program
        program.name = "program" + programNumber;

        //assign random sprite
        program.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Programs/programs_" + Random.Range(0,16));
    }
}
