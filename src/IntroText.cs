using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades its text after the first 3 seconds of game time.
/// </summary>
public class IntroText : MonoBehaviour
{
    private float time;
    private Text text;
    private Color opa;
    // Start is called before the first frame update
    void Start()
    {
        //Get text from UI
        text = this.GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        //Get the game time
        time = Time.time;
        // Time.time stops while paused, and so does Time.deltaTime, so the fade pauses too.
        if (time > 3f)
        {
            //After 3 seconds, text slowly disappear
            opa = text.color;
            // At 0.5 alpha per second a fully opaque text is gone after 2 more seconds; alpha
            // keeps falling below 0 afterwards.
            opa.a -= 0.5f * Time.deltaTime;
            text.color = opa;
        }
    }
}
