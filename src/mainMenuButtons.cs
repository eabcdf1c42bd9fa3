using UnityEngine;
using UnityEngine.SceneManagement;

public class mainMenuButtons : MonoBehaviour
{
    public GameObject howToPanel;
    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        Debug.Log(Input.GetAxis("navAxis"));
        // Either player's fret 1 closes the help panel.
        if (Input.GetButton("P1Fret1") || Input.GetButton("P2Fret1"))
        {
            howToPanel.SetActive(false);
        }
    }

    public void startGame()
    {
        SceneManager.LoadScene("mainScene");
    }

    public void displayHelp()
    {
        howToPanel.SetActive(true);
    }

    public void quitGame()
    {
        Application.Quit();
    }
}
