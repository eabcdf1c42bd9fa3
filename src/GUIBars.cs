using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Shows one player's health and stamina; player 0 reads P1 values, 1 reads P2, any other value
/// updates nothing.
/// </summary>
public class GUIBars : MonoBehaviour
{
    public Image health;
    public Image stamina;
    public Text timer;
    public int player;

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        switch (player)
        {
            case 0:
                health.fillAmount = gameControl.P1HP / 100f;
                // 15 is the stamina cap set in gameControl; the two must stay in step.
                stamina.fillAmount = gameControl.P1Stam / 15f;
                break;
            case 1:
                health.fillAmount = gameControl.P2HP / 100f;
                stamina.fillAmount = gameControl.P2Stam / 15f;
                break;
        }
    }
}
