/*
 * Plays the game through gameStage: each test loads a scene with start, feeds typed lines to step,
 * and checks the live objects and gameControl's static fields. Health, stamina, Time.timeScale,
 * Application.quitRequested and the loaded scene are static, so each test inherits the last test's
 * state and begins with start. Where values matter, a test relies on the match's first frame,
 * which the fresh-match test shows restoring them. A line of "0.0167" plays exactly one frame,
 * which is the usual way to apply controls for a single frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test a job of the game, then the rules they rest on, played through example's scenes.
/// </summary>
public class jobTests
{
    /// <summary>
    /// The float constructor keeps 255 as given, so these channels are 255, and only colours built
    /// the same way compare equal.
    /// </summary>
    private static readonly Color green = new Color(0, 255, 0);
    private static readonly Color red = new Color(255, 0, 0);
    private static readonly Color yellow = new Color(255, 255, 0);
    /// <summary>
    /// Color32 divides by 255, so orange is about (1, 0.706, 0, 1).
    /// </summary>
    private static readonly Color orange = new Color32(255, 180, 0, 255);

    private static T[] find<T>() where T : Object
    {
        return Object.FindObjectsOfType<T>();
    }

    private static projectileColliding[] tagged(string tag)
    {
        return find<projectileColliding>().Where(p => p.tag == tag).ToArray();
    }

    private static Color[] arrows(projectileColliding projectile)
    {
        // The projectile itself has no SpriteRenderer, so this lists its five arrows' colours in
        // fret order.
        return projectile.gameObject.GetComponentsInChildren<SpriteRenderer>().Select(s => s.color).ToArray();
    }

    [Fact]
    public void startGameLoadsTheMatch()
    {
        gameStage.start("mainMenu");
        gameStage.step("click startGame");
        Assert.Equal("mainScene", SceneManager.loadedScene);
    }

    [Fact]
    public void helpShowsUntilEitherPlayersFretOne()
    {
        gameStage.start("mainMenu");
        GameObject panel = find<mainMenuButtons>()[0].howToPanel;
        Assert.False(panel.activeSelf);
        foreach (string fret in new[] { "P1Fret1", "P2Fret1" })
        {
            gameStage.step("click displayHelp");
            Assert.True(panel.activeSelf);
            gameStage.step("0.1 " + fret);
            Assert.False(panel.activeSelf);
        }
    }

    [Fact]
    public void quitEndsTheProgram()
    {
        gameStage.start("mainMenu");
        gameStage.step("click quitGame");
        Assert.True(Application.quitRequested);
        // This reset matters because step plays no frames while the flag is set, which would stall
        // every later test.
        Application.quitRequested = false;
    }

    [Fact]
    public void matchStartsAfreshWithSixSpeakersAndFiveSpotlights()
    {
        gameStage.start("mainScene");
        // These are leftover values from a finished round, with time stopped. The single frame
        // below runs the new match's Start, and the assert needs all of them restored.
        gameControl.P1HP = 0;
        gameControl.P2HP = 20;
        gameControl.P1Stam = 9f;
        gameControl.P2Stam = 9f;
        Time.timeScale = 0f;
        gameStage.step("0.0167");
        Assert.Equal((100, 100, 0f, 0f, 1f), (gameControl.P1HP, gameControl.P2HP, gameControl.P1Stam, gameControl.P2Stam, Time.timeScale));
        for (int i = 0; i < 6; i++)
        {
            Transform speaker = gameControl.speakers[i].transform;
            // Left speakers sit at x -2.3 and right speakers at 2.3. Rows sit at heights -0.3, 0.4
            // and 1.1, which are 0.7 apart, and the two sides face each other at y rotations of 90
            // and -90.
            Assert.Equal(i < 3 ? -2.3f : 2.3f, speaker.position.x, 3);
            Assert.Equal(new[] { -0.3f, 0.4f, 1.1f }[i % 3], speaker.position.y, 3);
            Assert.Equal(i < 3 ? "leftSpeaker" : "rightSpeaker", speaker.tag);
            Assert.Equal(i < 3 ? 90f : -90f, speaker.eulerAngles.y);
        }

        Vector3[] spotlights = find<spotlightHandler>().Select(s => s.transform.position).ToArray();
        Assert.Equal(new[] { -3f, -1.5f, 0f, 1.5f, 3f }, spotlights.Select(p => p.x).ToArray());
        Assert.All(spotlights, p => Assert.Equal((2.5f, 5.7f), (p.y, p.z)));
    }

    [Theory]
    [InlineData("P1Whammy=-0.5", 0)]
    [InlineData("P1Whammy=0.3", 1)]
    [InlineData("P1Whammy=0.7", 2)]
    [InlineData("P1Wiggle=-0.5 P1Whammy=0.7", 0)]
    [InlineData("P2Whammy=0.7", 5)]
    public void whammyOrWigglePicksTheGreenSpeaker(string controls, int picked)
    {
        gameStage.start("mainScene");
        gameStage.step("0.1 " + controls);
        // This checks only the picked player's three speakers: for example, picked 5 gives i from
        // 3 to 5.
        for (int i = picked / 3 * 3; i < picked / 3 * 3 + 3; i++)
        {
            Color expected = i == picked ? new Color32(50, 255, 50, 255) : Color.white;
            Assert.Equal(expected, gameControl.speakers[i].GetComponent<MeshRenderer>().material.color);
        }
    }

    [Fact]
    public void strumUpFiresABulletOfTheHeldFretsTowardTheOtherSide()
    {
        gameStage.start("mainScene");
        gameStage.step("3");
        gameStage.step("0.0167 P1Fret0 P1Fret2 P1Strum=1 P2Fret4 P2Strum=1");
        // Two held frets cost P1 two of its 3 stamina, and one fret costs P2 one. Checking to one
        // digit allows for the frame's 1/60 of regrowth.
        Assert.Equal(1f, gameControl.P1Stam, 1);
        Assert.Equal(2f, gameControl.P2Stam, 1);
        Assert.Equal(new[] { "Cs2", "E2" }, find<AudioSource>().SelectMany(a => a.played).Select(c => c.name).ToArray());
        projectileColliding left = tagged("leftProjectile").Single();
        projectileColliding right = tagged("rightProjectile").Single();
        // fretID has one digit per fret, 1 when held: frets 0 and 2 give 10100.
        Assert.Equal(("10100", "00001"), (left.fretID, right.fretID));
        Assert.Equal(new[] { green, Color.black, yellow, Color.black, Color.black }, arrows(left));
        Assert.Equal(new[] { Color.black, Color.black, Color.black, Color.black, orange }, arrows(right));
        Assert.All(left.gameObject.GetComponentsInChildren<SpriteRenderer>(), s => Assert.False(s.flipX));
        Assert.All(right.gameObject.GetComponentsInChildren<SpriteRenderer>(), s => Assert.True(s.flipX));
        float leftX = left.transform.position.x;
        float rightX = right.transform.position.x;
        gameStage.step("1");
        Assert.Equal(leftX + 1f, left.transform.position.x, 2);
        Assert.Equal(rightX - 1f, right.transform.position.x, 2);
    }

    [Fact]
    public void strumWithNoFretOrTooLittleStaminaFiresNothing()
    {
        gameStage.start("mainScene");
        gameStage.step("1.5");
        gameStage.step("0.0167 P1Strum=1");
        Assert.Empty(find<projectileColliding>());
        Assert.Equal(1.5f, gameControl.P1Stam, 1);
        // An empty line returns the strum axis to 0, so the next strum is a fresh one.
        gameStage.step("0.0167");
        gameStage.step("0.0167 P1Fret0 P1Fret1 P1Strum=1");
        Assert.Empty(find<projectileColliding>());
        // Two frets need 2 stamina, but only about 1.53 is held (1.5 plus two frames). Nothing
        // fires, and stamina is expected to be exactly 0.
        Assert.Equal(0f, gameControl.P1Stam);
    }

    [Fact]
    public void aSpeakerFiresOneBulletASecondAndOneShieldEachThirdOfOne()
    {
        gameStage.start("mainScene");
        gameStage.step("5");
        gameStage.step("0.0167 P1Fret0 P1Strum=1 P2Fret0 P2Strum=-1");
        gameStage.step("0.0167");
        gameStage.step("0.0167 P1Fret0 P1Strum=1 P2Fret0 P2Strum=-1");
        Assert.Single(tagged("leftProjectile"));
        Assert.Single(tagged("rightShield"));
        gameStage.step("0.3");
        // This is 21 frames (0.35 s) after the first shots. That is past a third of a second, so a
        // second shield is allowed, while the first shield, under half a second old, still stands.
        // A bullet waits a full second.
        gameStage.step("0.0167 P1Fret0 P1Strum=1 P2Fret0 P2Strum=-1");
        Assert.Single(tagged("leftProjectile"));
        Assert.Equal(2, tagged("rightShield").Length);
        gameStage.step("0.7");
        // This is 64 frames (about 1.07 s) after the first bullet, so a second one fires.
        gameStage.step("0.0167 P1Fret0 P1Strum=1");
        Assert.Equal(2, tagged("leftProjectile").Length);
    }

    [Fact]
    public void strumDownRaisesAFreeShieldInFrontOfTheSpeakerForHalfASecond()
    {
        gameStage.start("mainScene");
        gameStage.step("1");
        gameStage.step("0.0167 P1Fret0 P1Strum=-1 P2Fret1 P2Strum=-1 P2Whammy=0.7");
        projectileColliding left = tagged("leftShield").Single();
        projectileColliding right = tagged("rightShield").Single();
        Assert.Equal(("10000", "01000"), (left.fretID, right.fretID));
        // Shields stand 0.3 in front of speakers at -2.3 and 2.3.
        Assert.Equal(-2f, left.transform.position.x, 3);
        Assert.Equal(2f, right.transform.position.x, 3);
        Assert.Equal(1.1f, right.transform.position.y, 3);
        Assert.Equal(new[] { green, Color.black, Color.black, Color.black, Color.black }, arrows(left));
        Assert.Equal(new[] { Color.black, red, Color.black, Color.black, Color.black }, arrows(right));
        Assert.All(right.gameObject.GetComponentsInChildren<SpriteRenderer>(), s => Assert.True(s.flipX));
        Assert.Equal(1f, gameControl.P1Stam, 1);
        // At 27 frames (0.45 s) old, both shields stand; after the next line, at 33 frames (0.55
        // s), both are gone.
        gameStage.step("0.45");
        Assert.Equal(2, find<projectileColliding>().Length);
        gameStage.step("0.1");
        Assert.Empty(find<projectileColliding>());
    }

    [Theory]
    [InlineData("", 90, 15f)]
    [InlineData("P2Fret0", 100, 16f)]
    [InlineData("P2Fret1", 90, 15f)]
    public void aBulletHitsTheSpeakerUnlessAShieldOfItsFretsStopsIt(string shieldFrets, int health, float stamina)
    {
        gameStage.start("mainScene");
        // Sixteen seconds are enough to reach the stamina cap of 15.
        gameStage.step("16");
        gameStage.step("0.0167 P1Fret0 P1Strum=1");
        gameStage.step("3.9");
        gameStage.step("0.0167 P2Strum=-1 " + shieldFrets);
        // The hit or block falls in this line, so the particles flag, cleared at the start of each
        // line, tells whether speakers[4], P2's middle speaker, was hit.
        gameStage.step("1");
        // A hit takes 10 health. A block by a shield with the bullet's fret gives P2 one stamina,
        // raising it to 16, above the cap. A shield of another fret lets the bullet through.
        Assert.Equal((health, stamina), (gameControl.P2HP, gameControl.P2Stam));
        Assert.Equal(health < 100, gameControl.speakers[4].GetComponent<ParticleSystem>().played);
        // Nothing is left: the bullet ends on the hit or block, and the shield's half second has
        // run out.
        Assert.Empty(find<projectileColliding>());
    }

    [Fact]
    public void speakersLookDamagedBelowHalfHealth()
    {
        gameStage.start("mainScene");
        gameStage.step("0.1");
        Mesh whole = gameControl.speakers[0].GetComponent<MeshFilter>().mesh;
        gameControl.P1HP = 50;
        // 50 is exactly half and still shows the whole mesh; 40 is below half.
        gameStage.step("0.1");
        Assert.Equal(whole, gameControl.speakers[0].GetComponent<MeshFilter>().mesh);
        gameControl.P1HP = 40;
        gameStage.step("0.1");
        for (int i = 0; i < 6; i++)
        {
            Mesh mesh = gameControl.speakers[i].GetComponent<MeshFilter>().mesh;
            Assert.Equal(i < 3 ? gameControl.speakers[i].GetComponent<speakerShooting>().damagedMesh : whole, mesh);
        }
    }

    [Fact]
    public void staminaGrowsToFifteenAndTheMusicSpeedsUpWithTheLowestHealth()
    {
        gameStage.start("mainScene");
        Animator animation = find<gameControl>()[0].loopingManimation;
        gameStage.step("2");
        Assert.Equal(2f, gameControl.P1Stam, 1);
        Assert.Equal(2f, gameControl.P2Stam, 1);
        Assert.Equal(1.5f, animation.speed);
        gameControl.P1HP = 80;
        gameControl.P2HP = 60;
        gameStage.step("14");
        // Sixteen seconds would give 16 stamina, held at 15; with the lowest health at 60, the
        // speed is 2.5 instead of 1.5.
        Assert.Equal((15f, 15f, 2.5f), (gameControl.P1Stam, gameControl.P2Stam, animation.speed));
    }

    [Fact]
    public void roundEndsAtZeroHealthAndFretZeroAfterASecondReturnsToAFreshMatch()
    {
        gameStage.start("mainScene");
        gameControl control = find<gameControl>()[0];
        gameStage.step("1");
        gameControl.P1HP = 0;
        gameStage.step("0.5 P1Fret0");
        Assert.Equal((false, true, 0f), (control.P1Win.activeSelf, control.P2Win.activeSelf, Time.timeScale));
        Assert.Equal("mainScene", SceneManager.loadedScene);
        // With timeScale 0, deltaTime is 0 and only unscaledTime grows. The 1.1 s of frames across
        // these two lines passes the one-second wait.
        gameStage.step("0.6 P2Fret0");
        Assert.Equal("mainMenu", SceneManager.loadedScene);
        gameStage.step("click startGame");
        gameStage.step("0.0167");
        Assert.Equal((100, 100, 0f, 0f, 1f), (gameControl.P1HP, gameControl.P2HP, gameControl.P1Stam, gameControl.P2Stam, Time.timeScale));
        gameStage.step("1");
        Assert.Equal(1f, gameControl.P1Stam, 1);
    }

    [Fact]
    public void timeoutWithEqualHealthGoesToPlayerOne()
    {
        gameStage.start("mainScene");
        gameControl control = find<gameControl>()[0];
        // At 89.5 s the round is still running; one more second passes its end with equal health,
        // which goes to P1.
        gameStage.step("89.5");
        Assert.False(control.P1Win.activeSelf);
        gameStage.step("1");
        Assert.Equal((true, false, 0f), (control.P1Win.activeSelf, control.P2Win.activeSelf, Time.timeScale));
    }

    [Fact]
    public void barsAndTimerShowHealthStaminaAndSecondsLeft()
    {
        gameStage.start("mainScene");
        gameStage.step("3.5");
        // A bar fills by health out of 100, so 70 gives 0.7, and by stamina out of 15.
        gameControl.P2HP = 70;
        gameStage.step("0.0167");
        GUIBars[] bars = find<GUIBars>();
        Assert.Equal((1f, 0.7f), (bars[0].health.fillAmount, bars[1].health.fillAmount));
        Assert.Equal(3.5f / 15f, bars[0].stamina.fillAmount, 2);
        Assert.Equal(3.5f / 15f, bars[1].stamina.fillAmount, 2);
        // About 3.52 s into the match (3.5 s plus one frame), the timer shows 87.
        Assert.Equal("87", find<GUITimer>()[0].txt.text);
    }

    [Fact]
    public void theColouredLightCyclesAndSpotlightsSweepWithinTheirArcs()
    {
        gameStage.start("mainScene");
        gameStage.step("0.0334");
        Light light = find<lightColourising>()[0].colouredLight;
        Assert.Equal((0f, 1f), (light.color.g, light.color.b));
        Transform[] spotlights = find<spotlightHandler>().Select(s => s.transform).ToArray();
        Assert.All(spotlights, s => Assert.Equal((45f, 180f, 0f), (Mathf.Round(s.eulerAngles.x), Mathf.Round(s.eulerAngles.y), s.eulerAngles.z)));
        List<(float, float, float)> corners = new List<(float, float, float)>();
        List<Vector3>[] angles = spotlights.Select(s => new List<Vector3>()).ToArray();
        for (int frame = 0; frame < 62 * 60; frame++)
        {
            gameStage.step("0.0167");
            (float, float, float) colour = (light.color.r, light.color.g, light.color.b);
            // A colour counts as a corner when every channel is 0 or 1; a corner held for several
            // frames is recorded once.
            if (new[] { colour.Item1, colour.Item2, colour.Item3 }.All(c => c == 0f || c == 1f) && (corners.Count == 0 || !corners[^1].Equals(colour)))
            {
                corners.Add(colour);
            }

            for (int i = 0; i < spotlights.Length; i++)
            {
                angles[i].Add(spotlights[i].eulerAngles);
            }
        }

        Assert.Equal(new[] { (1f, 0f, 1f), (1f, 0f, 0f), (1f, 1f, 0f), (0f, 1f, 0f), (0f, 1f, 1f), (0f, 0f, 1f) }, corners.Take(6));
        Assert.All(angles, sweep =>
        {
            // Each spotlight must sweep over 30 degrees of y, staying within 150 to 210 in y and
            // 25 to 55 in x, with 0.2 to spare.
            Assert.True(sweep.Max(a => a.y) - sweep.Min(a => a.y) > 30f);
            Assert.All(sweep, a => Assert.InRange(a.y, 149.8f, 210.2f));
            Assert.All(sweep, a => Assert.InRange(a.x, 24.8f, 55.2f));
        });
        Assert.Equal(5, angles.Select(sweep => sweep[^1].y).Distinct().Count());

        // At 200 frames a second each frame adds half a step, and red still fills.
        gameStage.start("mainScene");
        light = find<lightColourising>()[0].colouredLight;
        for (int frame = 0; frame < 3 * 200; frame++)
        {
            // Engine.Frame is called directly to play 1/200 s frames, since step only plays 1/60 s
            // frames; 600 frames make 3 s.
            Engine.Frame(1f / 200f);
        }

        Assert.Equal(1f, light.color.r);
    }
}
