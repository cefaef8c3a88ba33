using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Menu buttons for scene loading, quitting and the rules panel.
/// </summary>
public class SceneScript : MonoBehaviour
{
    public GameObject audioListener;
    public GameObject gameRulesPanel;
    private AudioSource audioSource;
    public AudioClip clic;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = audioListener.GetComponent<AudioSource>();
    }

    //Function to switch scene (0= Menu, 1= Game)
    public void sceneSwitcher(int scene)
    {
        // Resets time scale because a load from the pause screen would otherwise start the new
        // scene frozen.
        Time.timeScale = 1;
        audioSource.PlayOneShot(clic);
        // The click may be cut off because loading the scene can destroy its source.
        SceneManager.LoadScene(scene);
    }

    //Function to quit the game
    public void exitGame()
    {
        audioSource.PlayOneShot(clic);
        // Quit has no effect in the editor, so only the click is heard there.
        Application.Quit();
    }

    //Open game rules
    public void gameRules()
    {
        audioSource.PlayOneShot(clic);
        gameRulesPanel.SetActive(true);
    }

    //Close game rules
    public void closeGameRules()
    {
        audioSource.PlayOneShot(clic);
        gameRulesPanel.SetActive(false);
    }
}
