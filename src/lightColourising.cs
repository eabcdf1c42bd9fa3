/*
 * Cycles a light's colour around the hue wheel by ramping one RGB channel per phase at about 100
 * units per second. Update picks the channel for colourationPhase, and the two helpers step that
 * channel and advance the phase once it passes its limit, wrapping after phase 5. Starting from
 * blue, the light moves through magenta, red, yellow, green and cyan back to blue, each phase
 * taking about 2.55 seconds.
 */
using UnityEngine;

public class lightColourising : MonoBehaviour
{
    public Light colouredLight;
    private Color32 shade = new Color32(0, 0, 255, 0);
    private int colourationPhase = 0;
    private float colourRemainder = 0f;
    // Start is called before the first frame update
    private void Start()
    {
    }

    private int boostColourVal(byte shaderByte) // I couldn't think of a name for this that wasn't awful
    {
        // Adds 100 per second; the part the int cast drops is kept for the next frame, so short frames still add up.
        float rampedVal = shaderByte + colourRemainder + (Time.deltaTime * 100f);
        int colourVal = (int)rampedVal;
        colourRemainder = rampedVal - colourVal;
        // The phase only advances once the value rises past 255, so it rests at 255 for a frame or
        // so first; clearing the remainder lets the next phase start from a whole value.
        if (colourVal > 255)
        {
            colourVal = 255;
            colourRemainder = 0f;
            colourationPhase++;
        }

        return colourVal;
    }

    private int reduceColourVal(byte shaderByte)
    {
        // Falling values carry their fraction the same way, e.g. 255 - 1.6 = 253.4 gives 253 and
        // keeps 0.4. Because the cast truncates toward zero, -0.5 still gives 0, and the phase
        // ends only when the value drops to -1 or below.
        float rampedVal = shaderByte + colourRemainder - (Time.deltaTime * 100f);
        int colourVal = (int)rampedVal;
        colourRemainder = rampedVal - colourVal;
        if (colourVal < 0)
        {
            colourVal = 0;
            colourRemainder = 0f;
            colourationPhase++;
        }

        return colourVal;
    }

    // Update is called once per frame
    private void Update()
    {
        int colourVal;
        switch (colourationPhase)
        {
            case 0:
                colourVal = boostColourVal(shade.r);
                // The helpers clamp to 0–255, so the byte cast never wraps.
                shade = new Color32((byte)colourVal, shade.g, shade.b, shade.a);
                break;
            case 1:
                colourVal = reduceColourVal(shade.b);
                shade = new Color32(shade.r, shade.g, (byte)colourVal, shade.a);
                break;
            case 2:
                colourVal = boostColourVal(shade.g);
                shade = new Color32(shade.r, (byte)colourVal, shade.b, shade.a);
                break;
            case 3:
                colourVal = reduceColourVal(shade.r);
                shade = new Color32((byte)colourVal, shade.g, shade.b, shade.a);
                break;
            case 4:
                colourVal = boostColourVal(shade.b);
                shade = new Color32(shade.r, shade.g, (byte)colourVal, shade.a);
                break;
            case 5:
                colourVal = reduceColourVal(shade.g);
                shade = new Color32(shade.r, (byte)colourVal, shade.b, shade.a);
                break;
        }

        // Finishing phase 5 raises the phase to 6; this resets it to 0 before the next frame's
        // switch.
        if (colourationPhase > 5)
        {
            colourationPhase = 0;
        }

        colouredLight.color = shade;
    }
}
