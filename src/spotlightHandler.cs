/*
 * Sweeps a spotlight back and forth on two axes at random speeds. Start aims the light and picks
 * its speeds and starting directions. Update rotates it every frame and reverses a direction once
 * the accumulated turn passes its limit.
 */
using UnityEngine;

public class spotlightHandler : MonoBehaviour
{
    private float horizontalDistRotated;
    private float verticalDistRotated;
    private float horizontalRotationSpeed;
    private float verticalRotationSpeed;
    private bool rotatingRight = true;
    private bool rotatingUp = true;
    // Start is called before the first frame update
    private void Start()
    {
        transform.eulerAngles = new Vector3(45f, 180f, 0f);
        // With the ×10 in Update, yaw speed becomes 1–11 degrees per second and pitch speed 0–10.
        horizontalRotationSpeed = Random.value + 0.1f;
        verticalRotationSpeed = Random.value;
        // Rounding gives 0 or 1, so each direction starts reversed about half the time.
        float randVal = Mathf.Round(Random.value);
        if (randVal == 0)
        {
            rotatingRight = false;
        }

        randVal = Mathf.Round(Random.value);
        if (randVal == 0)
        {
            rotatingUp = false;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (rotatingRight)
        {
            transform.Rotate(new Vector3(0f, horizontalRotationSpeed * Time.deltaTime * 10f, 0f));
            horizontalDistRotated += horizontalRotationSpeed * Time.deltaTime * 10f;
            // Yaw swings between -30 and +30 degrees from the start; at 5 degrees per second, one
            // full pass from side to side takes 12 seconds.
            if (horizontalDistRotated > 30f)
            {
                rotatingRight = false;
            }
        }
        else
        {
            transform.Rotate(new Vector3(0f, horizontalRotationSpeed * Time.deltaTime * -10f, 0f));
            horizontalDistRotated += horizontalRotationSpeed * Time.deltaTime * -10f;
            if (horizontalDistRotated < -30f)
            {
                rotatingRight = true;
            }
        }

        if (rotatingUp)
        {
            transform.Rotate(new Vector3(verticalRotationSpeed * Time.deltaTime * 10f, 0f, 0f));
            verticalDistRotated += verticalRotationSpeed * Time.deltaTime * 10f;
            // The pitch range is uneven, 10 degrees one way and 20 the other. The flags flip only
            // after a limit is passed, so each turn can overshoot by one frame's step.
            if (verticalDistRotated > 10f)
            {
                rotatingUp = false;
            }
        }
        else
        {
            transform.Rotate(new Vector3(verticalRotationSpeed * Time.deltaTime * -10f, 0f, 0f));
            verticalDistRotated += verticalRotationSpeed * Time.deltaTime * -10f;
            if (verticalDistRotated < -20f)
            {
                rotatingUp = true;
            }
        }
    }
}
