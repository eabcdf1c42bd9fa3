using UnityEngine;
using UnityEngine.UI;

public class GUITimer : MonoBehaviour
{
    public Text txt;

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void OnGUI()
    {
        // Counts 90 down to 0, then goes negative until gameControl stops time after 90 seconds.
        txt.text = (90f - Mathf.Floor(Time.timeSinceLevelLoad)).ToString();
    }
}
