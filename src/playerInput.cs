/*
 * Reads both players' controllers each frame and turns them into shots from the speakers that
 * gameControl spawned. The whammy axis picks which of a player's three speakers is active and
 * highlights it. On a strum, the frets held at that moment become a five-character pattern, and a
 * strum one way or the other passes it to that speaker's fireShield or fireBullet. Attacks cost
 * stamina from gameControl's static fields, and the strumming flags make one push of the strum bar
 * fire only once.
 */
using UnityEngine;

public class playerInput : MonoBehaviour
{
    /// <summary>
    /// Stays true while the strum axis remains past ±0.3 after firing, and clears only when the bar
    /// returns to the dead zone between those values.
    /// </summary>
    private bool p1Strumming;
    private bool p2Strumming;
    /// <summary>
    /// Builds one character per fret, Fret0 first, with "1" for held and "0" for not, so frets 0
    /// and 2 give "10100". When attacking, each held fret costs 1 stamina.
    /// </summary>
    private string getP1Frets(bool attacking)
    {
        string frets = string.Empty;
        if (Input.GetButton("P1Fret0"))
        {
            frets += "1";
            if (attacking)
            {
                gameControl.P1Stam--;
            }
        }
        else
        {
            frets += "0";
        }

        if (Input.GetButton("P1Fret1"))
        {
            frets += "1";
            if (attacking)
            {
                gameControl.P1Stam--;
            }
        }
        else
        {
            frets += "0";
        }

        if (Input.GetButton("P1Fret2"))
        {
            frets += "1";
            if (attacking)
            {
                gameControl.P1Stam--;
            }
        }
        else
        {
            frets += "0";
        }

        if (Input.GetButton("P1Fret3"))
        {
            frets += "1";
            if (attacking)
            {
                gameControl.P1Stam--;
            }
        }
        else
        {
            frets += "0";
        }

        if (Input.GetButton("P1Fret4"))
        {
            frets += "1";
            if (attacking)
            {
                gameControl.P1Stam--;
            }
        }
        else
        {
            frets += "0";
        }

        // If stamina went below zero, e.g. 2.5 stamina with three frets held drops to -0.5, it is
        // set to 0 and "00000" is returned. Both fire methods ignore that pattern, so the attack
        // is lost and the stamina stays spent.
        if (gameControl.P1Stam < 0f)
        {
            gameControl.P1Stam = 0f;
            return "00000";
        }

        return frets;
    }

    /// <summary>
    /// Works like getP1Frets, but reads the P2 buttons and spends P2Stam.
    /// </summary>
    private string getP2Frets(bool attacking)
    {
        string frets = string.Empty;
        if (Input.GetButton("P2Fret0"))
        {
            frets += "1";
            if (attacking)
            {
                gameControl.P2Stam--;
            }
        }
        else
        {
            frets += "0";
        }

        if (Input.GetButton("P2Fret1"))
        {
            frets += "1";
            if (attacking)
            {
                gameControl.P2Stam--;
            }
        }
        else
        {
            frets += "0";
        }

        if (Input.GetButton("P2Fret2"))
        {
            frets += "1";
            if (attacking)
            {
                gameControl.P2Stam--;
            }
        }
        else
        {
            frets += "0";
        }

        if (Input.GetButton("P2Fret3"))
        {
            frets += "1";
            if (attacking)
            {
                gameControl.P2Stam--;
            }
        }
        else
        {
            frets += "0";
        }

        if (Input.GetButton("P2Fret4"))
        {
            frets += "1";
            if (attacking)
            {
                gameControl.P2Stam--;
            }
        }
        else
        {
            frets += "0";
        }

        if (gameControl.P2Stam < 0f)
        {
            gameControl.P2Stam = 0f;
            return "00000";
        }

        return frets;
    }

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetButtonDown("P1Fret0"))
        {
            Debug.Log("P1Fret0");
        }
        string fretIDs;

        float whammyVal = Input.GetAxis("P1Wiggle");
        if (whammyVal == 0f) // When using the PS4 controller, the Whammy register *1* instead of *-1* when not touched. This is a workaround.
        {
            whammyVal = Input.GetAxis("P1Whammy");
        }

        GameObject speaker;

        // Below 0 picks the bottom left speaker (index 0), from 0 up to 0.6 the middle one, and
        // 0.6 or more the top one; a value of 0.3, for example, selects speakers[1].
        if (whammyVal < 0f)
        {
            speaker = gameControl.speakers[0];
        }
        else if (whammyVal < 0.6)
        {
            speaker = gameControl.speakers[1];
        }
        else
        {
            speaker = gameControl.speakers[2];
        }

        // All three left speakers are reset to white before the chosen one is tinted green, so
        // only the current choice stays highlighted.
        for (int i = 0; i < 3; i++)
        {
            gameControl.speakers[i].GetComponent<MeshRenderer>().material.color = Color.white;
        }

        speaker.GetComponent<MeshRenderer>().material.color = new Color32(50, 255, 50, 255);

        // Below -0.3 raises a shield, which spends no stamina; above 0.3 fires an attack, which
        // does.
        if (Input.GetAxis("P1Strum") < -0.3f)
        {
            if (!p1Strumming)
            {
                p1Strumming = true;
                fretIDs = getP1Frets(false);
                speaker.GetComponent<speakerShooting>().fireShield(fretIDs);
            }
        }
        else if (Input.GetAxis("P1Strum") > 0.3f)
        {
            if (!p1Strumming)
            {
                p1Strumming = true;
                fretIDs = getP1Frets(true);
                speaker.GetComponent<speakerShooting>().fireBullet(fretIDs);
            }
        }
        else
        {
            // Only here, with the axis between -0.3 and 0.3, is the next strum allowed to fire.
            p1Strumming = false;
        }

        string fretIDs2;

        // Player 2 mirrors player 1, using speakers 3–5 and the P2 axes and buttons.
        float whammyVal2 = Input.GetAxis("P2Wiggle");
        if (whammyVal2 == 0f)
        {
            whammyVal2 = Input.GetAxis("P2Whammy");
        }

        GameObject speaker2;
        if (whammyVal2 < 0f)
        {
            speaker2 = gameControl.speakers[3];
        }
        else if (whammyVal2 < 0.6)
        {
            speaker2 = gameControl.speakers[4];
        }
        else
        {
            speaker2 = gameControl.speakers[5];
        }

        for (int i = 3; i < 6; i++)
        {
            gameControl.speakers[i].GetComponent<MeshRenderer>().material.color = Color.white;
        }

        speaker2.GetComponent<MeshRenderer>().material.color = new Color32(50, 255, 50, 255);

        if (Input.GetAxis("P2Strum") < -0.3f)
        {
            if (!p2Strumming)
            {
                p2Strumming = true;
                fretIDs2 = getP2Frets(false);
                speaker2.GetComponent<speakerShooting>().fireShield(fretIDs2);
            }
        }
        else if (Input.GetAxis("P2Strum") > 0.3f)
        {
            if (!p2Strumming)
            {
                p2Strumming = true;
                fretIDs2 = getP2Frets(true);
                speaker2.GetComponent<speakerShooting>().fireBullet(fretIDs2);
            }
        }
        else
        {
            p2Strumming = false;
        }
    }
}
