/*
 * Drives bullets and shields after a speaker spawns them, telling side and kind apart only by tag.
 * Bullets drift toward the opposite side at 1 unit per second; shields vanish after 0.5 seconds
 * and anything else after 5. On contact, a bullet is cancelled by an opposing shield with the same
 * fret pattern, or otherwise damages an opposing speaker.
 */
using UnityEngine;

public class projectileColliding : MonoBehaviour
{
    /// <summary>
    /// Set by speakerShooting right after Instantiate. A shield blocks a bullet only when the two
    /// strings match exactly, e.g. "10100" against "10100".
    /// </summary>
    public string fretID;
    public float spawnTime;

    // Start is called before the first frame update
    private void Start()
    {
        spawnTime = Time.time;
    }

    // Update is called once per frame
    private void Update()
    {
        if (gameObject.tag == "leftProjectile")
        {
            transform.Translate(Vector3.right * 1f * Time.deltaTime);
        }
        else if (gameObject.tag == "rightProjectile")
        {
            transform.Translate(Vector3.left * 1f * Time.deltaTime);
        }

        if (Time.time - spawnTime > 0.5f && (gameObject.tag == "leftShield" || gameObject.tag == "rightShield"))
        {
            Destroy(gameObject);
        }
        else if (Time.time - spawnTime > 5f)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (gameObject.tag == "leftProjectile")
        {
            if (col.gameObject.tag == "rightShield" && col.gameObject.GetComponent<projectileColliding>().fretID == fretID)
            {
                // A block gives the defending player 1 stamina and removes both objects.
                gameControl.P2Stam++;
                Destroy(col.gameObject);
                Destroy(gameObject);
            }

            if (col.gameObject.tag == "rightSpeaker")
            {
                // Ten hits take a player from 100 to the 0 that gameControl ends the match on.
                gameControl.P2HP -= 10;
                col.gameObject.GetComponent<ParticleSystem>().Play();
                Destroy(gameObject);
            }
        }
        else
        {
            if (col.gameObject.tag == "leftShield" && col.gameObject.GetComponent<projectileColliding>().fretID == fretID)
            {
                gameControl.P1Stam++;
                Destroy(col.gameObject);
                Destroy(gameObject);
            }

            if (col.gameObject.tag == "leftSpeaker")
            {
                gameControl.P1HP -= 10;
                col.gameObject.GetComponent<ParticleSystem>().Play();
                Destroy(gameObject);
            }
        }
    }
}
