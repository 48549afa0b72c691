using UnityEngine;

public class CoreSpawnBullet : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

    public GameObject whiteSphere;

    /// <summary>
    /// Audio clip to play when bullet is spawned
    /// </summary>
    public AudioClip spawnBulletSound;

    private float currentLerpTime = 0f;
    private float lerpTime = 1f;

    private float startAlpha = 0.15f;
    private float endAlpha = 0.05f;

    // Update is called once per frame
    void Update () {
        // Only one bullet may exist at a time. bulletExists is cleared when the bullet hits the
        // bounds or a program.
        if (Dictionaries.dictionaries.startGame && !Dictionaries.dictionaries.gameOver && Input.GetButtonDown("Fire1") && !Dictionaries.dictionaries.bulletExists) {
            Dictionaries.dictionaries.bulletExists = true;
            Instantiate(Resources.Load("Prefabs/bullet", typeof(GameObject)), transform.position, Quaternion.identity);
            GetComponent<AudioSource>().PlayOneShot(spawnBulletSound);
		    }

        // Flicker: alpha moves back and forth between 0.15 and 0.05, and each leg lasts a random
        // 0.1 to 1 second.
        currentLerpTime += Time.deltaTime;
        if (currentLerpTime > lerpTime) {
            // Restarting at 0 keeps percentageComplete in 0 to 1. Because start and end are
            // swapped, the alpha carries on from where the last leg ended.
            currentLerpTime = 0f;

            //flip start & end
            float newEnd = startAlpha;
            startAlpha = endAlpha;
            endAlpha = newEnd;

            //get a new lerptime
            lerpTime = Random.Range(0.1f, 1.0f);
        }

        // get percentage of lerp completed
        float percentageComplete = currentLerpTime / lerpTime;

        // clone color of whiteSphere, and interpolate alpha based on elapsed lerp-time
        Color whiteSphereColor = whiteSphere.gameObject.GetComponent<SpriteRenderer>().color;
        whiteSphereColor.a = Mathf.Lerp(startAlpha, endAlpha, percentageComplete);

        // apply color back to whiteSphere
        whiteSphere.GetComponent<SpriteRenderer>().color = whiteSphereColor;
        }
}
