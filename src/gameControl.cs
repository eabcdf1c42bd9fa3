/*
 * Sets up and referees one match. Start resets the static health and stamina that the other
 * scripts read and change, sets time running again, and spawns six speakers and five spotlights.
 * Update then either ends the match, or refills stamina and speeds up the looping animation as
 * health drops. The static speakers array is filled here and read by playerInput, which relies on
 * its order: indices 0–2 on the left, 3–5 on the right.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class gameControl : MonoBehaviour
{
    public GameObject speaker;
    public GameObject spotlight;
    public Animator loopingManimation;
    public static GameObject[] speakers = new GameObject[6];
    public static int P1HP = 100;
    public static int P2HP = 100;
    public static float P1Stam = 0;
    public static float P2Stam = 0;

    public GameObject P1Win;
    public GameObject P2Win;
    private float gameFinishTime;

    // Start is called before the first frame update
    private void Start()
    {
        // Static fields and Time.timeScale outlive a scene load, so a reloaded match would
        // otherwise start with the previous match's values and with time frozen.
        P1HP = 100;
        P2HP = 100;
        P1Stam = 0f;
        P2Stam = 0f;

        Time.timeScale = 1f;

        for (int i = 0; i < 6; i++)
        {
            // The integer division i / 3 puts speakers 0–2 at x = -2.3 and 3–5 at x = 2.3, and i %
            // 3 stacks each column at y = -0.3, 0.4 and 1.1 from bottom to top.
            speakers[i] = Instantiate(speaker,
                                      new Vector3(-2.3f + Mathf.Floor(i / 3) * 4.6f, (0.7f * (i % 3)) - 0.3f, 0f),
                                      Quaternion.identity);
            if (i < 3)
            {
                speakers[i].tag = "leftSpeaker";
                speakers[i].transform.Rotate(0, 90, 0);
            }
            else
            {
                speakers[i].tag = "rightSpeaker";
                speakers[i].transform.Rotate(0, -90, 0);
            }
        }

        for (int i = 0; i < 5; i++)
        {
            Instantiate(spotlight, new Vector3(-3f + i * 1.5f, 2.5f, 5.7f), Quaternion.identity);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (P1HP == 0 || P2HP == 0 || Time.timeSinceLevelLoad > 90f)
        {
            // A tie, such as both players at 40 when the 90 seconds pass, shows P1Win.
            if (P1HP < P2HP)
            {
                P2Win.SetActive(true);
            }
            else
            {
                P1Win.SetActive(true);
            }


            Time.timeScale = 0f;
            // Zero marks the first ending frame. Unscaled time is used because timeScale is now 0,
            // and the one-second wait means a fret already held at the end does not skip the
            // result at once.
            if (gameFinishTime == 0f)
            {
                gameFinishTime = Time.unscaledTime;
            }

            if (Input.GetButton("P1Fret0") || Input.GetButton("P2Fret0"))
            {
                if (Time.unscaledTime - gameFinishTime > 1f)
                {
                    SceneManager.LoadScene("mainMenu");
                }
            }
        }
        else
        {
            // Each player refills 1 stamina per second, capped at 15.
            if (P1Stam < 15f)
            {
                P1Stam += Time.deltaTime * 1f;
                if (P1Stam > 15f)
                {
                    P1Stam = 15f;
                }
            }

            if (P2Stam < 15f)
            {
                P2Stam += Time.deltaTime * 1f;
                if (P2Stam > 15f)
                {
                    P2Stam = 15f;
                }
            }

            int lowestHP = P1HP;
            if (P2HP < lowestHP)
            {
                lowestHP = P2HP;
            }

            // At full health the speed is 1.5; if the weaker player is at 20 HP it becomes 1.5 +
            // 80 / 40 = 3.5.
            loopingManimation.speed = 1.5f + ((100 - lowestHP) / 40f);
        }
    }
}
