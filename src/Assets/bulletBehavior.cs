/*
 * Steers a fired bullet toward the mouse cursor on each physics step and removes it when it
 * reaches the play-area bounds. Far from the cursor it flies straight at three times bulletSpeed.
 * Within 0.75 units its speed is capped at 4 and it is pulled by a force, so it hovers around the
 * pointer. Hitting bounds marks it dead, hides it, clears the shared bulletExists flag and
 * destroys it after a one-second explosion.
 */
using UnityEngine;
using System.Collections;

public class BulletBehavior : MonoBehaviour {

    public float bulletSpeed = 10f;
    public AudioClip bulletExplosionSound;
    private bool dead = false;

    // Use this for initialization
    void Start () {	
	}
	
    void FixedUpdate()
    {
        if (!dead)
        {
            Vector2 move;

            // An orthographic camera maps the screen point straight to world space. A perspective
            // camera needs the ray-plane helper at the bullet's own depth.
            if (Camera.main.orthographic)
            {
                move = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
            }
            else {
                move = GetWorldPositionOnPlane(Input.mousePosition, transform.position.z) - transform.position;
            }
            

            // Example: with bulletSpeed 10 and the cursor 2 units away, the velocity becomes 30
            // toward the cursor.
            if (move.magnitude > .75)
            {
                move.Normalize();
                gameObject.GetComponent<Rigidbody2D>().velocity = move * bulletSpeed * 3;
            }
            else
            {
                if (gameObject.GetComponent<Rigidbody2D>().velocity.magnitude > 4)
                {
                    gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.ClampMagnitude(gameObject.GetComponent<Rigidbody2D>().velocity, 4);
                }
                gameObject.GetComponent<Rigidbody2D>().AddForce(move * bulletSpeed);
            }
        }

    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "bounds")
            {
                dead = true;
                GetComponent<AudioSource>().PlayOneShot(bulletExplosionSound);
                StartCoroutine(CreateDestroyExplosion(gameObject, 1f));
                // Collider, velocity and sprite are switched off at once, so the bullet cannot
                // trigger again or be seen during the wait before removal.
                GetComponent<Collider2D>().enabled = false;

                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                GetComponent<SpriteRenderer>().enabled = false;

                // assume that bullet is destroyed
                Dictionaries.dictionaries.bulletExists = false;
            }
    }

    public IEnumerator CreateDestroyExplosion(GameObject bullet, float time)
    {
        var bulletExplosion = Instantiate(Resources.Load("Prefabs/bulletExplosion", typeof(GameObject)), bullet.transform.position, Quaternion.identity) as GameObject;

        yield return new WaitForSeconds(time);

        Destroy(bulletExplosion);
        Destroy(gameObject);
    }

    // Helper to translate screen coordinates into world space for perspective cameras - from http://wiki.unity3d.com/index.php/3d_Math_functions
    public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z)
    {
        // Intersects the camera ray with the plane at the given z, facing world forward, and
        // returns the point at the hit distance.
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
        float distance;
        xy.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }
}
