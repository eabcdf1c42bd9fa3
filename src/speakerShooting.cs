/*
 * Fires shots from one speaker. playerInput calls fireBullet and fireShield with a five-character
 * fret pattern, and each method, after its own cooldown, spawns a prefab that carries that
 * pattern. The speaker's tag decides the side, which sets the spawned object's tag, facing and
 * offset; projectileColliding then moves the object and resolves its hits by that tag. Bullets
 * also play a chord clip chosen by the pattern, and Update swaps in the damaged mesh once the
 * player's health falls below 50.
 */
using UnityEngine;

public class speakerShooting : MonoBehaviour
{
    public Rigidbody Bullet_prefab;
    public float Bullet_speed = 1000f;
    /// <summary>
    /// The minimum number of seconds between two bullets from this speaker; lastBullet holds the
    /// time of the last bullet actually fired.
    /// </summary>
    private float bulletCD = 1f;
    private float lastBullet;
    /// <summary>
    /// Shields can be raised more often than bullets, at most once every 0.3 seconds.
    /// </summary>
    private float shieldCD = 0.3f;
    private float lastShield;
    public Mesh damagedMesh;
    public Mesh brokenMesh;

    public AudioSource Chords;

    public AudioClip As2;
    public AudioClip A2;
    public AudioClip B2;
    public AudioClip Cs2;
    public AudioClip Cs3;
    public AudioClip C2;
    public AudioClip C3;
    public AudioClip Ds2;
    public AudioClip Ds3;
    public AudioClip D2;
    public AudioClip D3;
    public AudioClip E2;
    public AudioClip E3;
    public AudioClip Fs2;
    public AudioClip F2;
    public AudioClip F3;
    public AudioClip Gs2;
    public AudioClip G2;

    public GameObject pfbShield;
    // Update is called once per frame
    private void Update()
    {
        // Each of a player's three speakers checks the same shared health, so all three change
        // mesh together.
        if (gameObject.tag == "leftSpeaker")
        {
            if (gameControl.P1HP < 50)
            {
                gameObject.GetComponent<MeshFilter>().mesh = damagedMesh;
            }
        }
        else
        {
            if (gameControl.P2HP < 50)
            {
                gameObject.GetComponent<MeshFilter>().mesh = damagedMesh;
            }
        }
    }

    public void fireBullet(string frets)
    {
        // A bullet fired at 10.0 s blocks another until 11.0 s, and returning early here leaves
        // lastBullet unchanged.
        if (Time.time - lastBullet < bulletCD)
        {
            return;
        }

        // getP1Frets and getP2Frets return "00000" when no fret is held or stamina has run out.
        if (frets == "00000")
        {
            return;
        }

        // Every five-character pattern of 0s and 1s other than "00000" has a case here, so each
        // shot plays one of sixteen clips. Most clips are shared by two patterns, and only A2 has
        // a single one, "10000".
        switch (frets)
        {
            case "10000":
                Chords.PlayOneShot(A2);
                break;
            case "01000":
            case "11110":
                Chords.PlayOneShot(B2);
                break;
            case "00100":
            case "11011":
                Chords.PlayOneShot(C2);
                break;
            case "00010":
            case "11101":
                Chords.PlayOneShot(D2);
                break;
            case "00001":
            case "01111":
                Chords.PlayOneShot(E2);
                break;
            case "11000":
            case "10111":
                Chords.PlayOneShot(As2);
                break;
            case "10100":
            case "10011":
                Chords.PlayOneShot(Cs2);
                break;
            case "10010":
            case "01011":
                Chords.PlayOneShot(Ds2);
                break;
            case "10001":
            case "01110":
                Chords.PlayOneShot(Fs2);
                break;
            case "01100":
            case "10101":
                Chords.PlayOneShot(Cs3);
                break;
            case "01010":
            case "10110":
                Chords.PlayOneShot(Ds3);
                break;
            case "01001":
            case "11010":
                Chords.PlayOneShot(C3);
                break;
            case "00110":
            case "01101":
                Chords.PlayOneShot(F3);
                break;
            case "00101":
            case "00111":
                Chords.PlayOneShot(D3);
                break;
            case "00011":
            case "11111":
                Chords.PlayOneShot(E3);
                break;
            case "11100":
            case "11001":
                Chords.PlayOneShot(Gs2);
                break;
        }


        // The Vector2 position sets z to 0, the plane the speakers are spawned on.
        Rigidbody cloneProj = Instantiate(Bullet_prefab, new Vector2(transform.position.x, transform.position.y), Quaternion.identity);

        cloneProj.gameObject.GetComponent<projectileColliding>().fretID = frets;
        // The result also includes a renderer on the root, if it has one. Indices 0–4 are used as
        // one sprite per fret, so the prefab needs at least five SpriteRenderers in that order.
        SpriteRenderer[] arrowSprites = cloneProj.gameObject.GetComponentsInChildren<SpriteRenderer>();

        if (gameObject.tag == "leftSpeaker")
        {
            cloneProj.tag = "leftProjectile";
        }
        else
        {
            // Right-side arrows are mirrored so they point left, the direction rightProjectile
            // moves.
            for (int i = 0; i < arrowSprites.Length; i++)
            {
                arrowSprites[i].flipX = true;
            }
            cloneProj.tag = "rightProjectile";
        }

        // Each sprite takes its fret's colour (green, red, yellow, blue or orange) when that
        // character is "1", and black otherwise, so the arrow shows the pattern a shield has to
        // match.
        if (frets.Substring(0, 1) == "1")
        {
            arrowSprites[0].color = new Color(000, 255, 000);
        }
        else
        {
            arrowSprites[0].color = Color.black;
        }

        if (frets.Substring(1, 1) == "1")
        {
            arrowSprites[1].color = new Color(255, 000, 000);
        }
        else
        {
            arrowSprites[1].color = Color.black;
        }

        if (frets.Substring(2, 1) == "1")
        {
            arrowSprites[2].color = new Color(255, 255, 000);
        }
        else
        {
            arrowSprites[2].color = Color.black;
        }

        if (frets.Substring(3, 1) == "1")
        {
            arrowSprites[3].color = new Color(000, 000, 255);
        }
        else
        {
            arrowSprites[3].color = Color.black;
        }

        if (frets.Substring(4, 1) == "1")
        {
            arrowSprites[4].color = new Color32(255, 180, 000, 255);
        }
        else
        {
            arrowSprites[4].color = Color.black;
        }
        // The cooldown starts only after a bullet is spawned, so ignored calls do not restart it.
        lastBullet = Time.time;
    }

    public void fireShield(string frets)
    {
        if (Time.time - lastShield < shieldCD)
        {
            return;
        }

        if (frets == "00000")
        {

            return;
        }

        // Shields spawn at the speaker and are then moved 0.3 units toward the opponent.
        GameObject cloneProj = Instantiate(pfbShield, transform.position, Quaternion.identity);

        // The pattern an incoming bullet must match to be blocked by this shield.
        cloneProj.GetComponent<projectileColliding>().fretID = frets;
        SpriteRenderer[] arrowSprites = cloneProj.gameObject.GetComponentsInChildren<SpriteRenderer>();

        if (gameObject.tag == "leftSpeaker")
        {
            cloneProj.transform.position = cloneProj.transform.position + (Vector3.right * 0.3f);
            cloneProj.tag = "leftShield";
        }
        else
        {
            for (int i = 0; i < arrowSprites.Length; i++)
            {
                arrowSprites[i].flipX = true;
            }
            cloneProj.transform.position = cloneProj.transform.position + (Vector3.left * 0.3f);
            cloneProj.tag = "rightShield";
        }

        if (frets.Substring(0, 1) == "1")
        {
            arrowSprites[0].color = new Color(000, 255, 000);
        }
        else
        {
            arrowSprites[0].color = Color.black;
        }

        if (frets.Substring(1, 1) == "1")
        {
            arrowSprites[1].color = new Color(255, 000, 000);
        }
        else
        {
            arrowSprites[1].color = Color.black;
        }

        if (frets.Substring(2, 1) == "1")
        {
            arrowSprites[2].color = new Color(255, 255, 000);
        }
        else
        {
            arrowSprites[2].color = Color.black;
        }

        if (frets.Substring(3, 1) == "1")
        {
            arrowSprites[3].color = new Color(000, 000, 255);
        }
        else
        {
            arrowSprites[3].color = Color.black;
        }

        if (frets.Substring(4, 1) == "1")
        {
            arrowSprites[4].color = new Color32(255, 180, 000, 255);
        }
        else
        {
            arrowSprites[4].color = Color.black;
        }
        // Like lastBullet, this is set only when a shield is actually spawned.
        lastShield = Time.time;
    }
}
