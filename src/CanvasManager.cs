/*
 * Pauses and resumes the game from one public call: isPause records the current state, so each
 * call reverses the last one, setting Time.timeScale to 0 or 1 and swapping the pause panel with
 * the in-game UI. The click plays through the AudioSource fetched in Start from the listener
 * object, so PausePlay needs Start to have run first.
 */
using UnityEngine;

public class CanvasManager : MonoBehaviour
{
    public GameObject pauseBtn;
    public GameObject pausePannel;
    public GameObject inGameUI;
    public GameObject introText;
    public GameObject actionText;
    public GameObject ressourcePannel;
    public GameObject audioListener;
    private AudioSource audioSource;
    public AudioClip clic;

    private bool isPause;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = audioListener.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //Pause or Play the game
    public void PausePlay()
    {
        if (isPause)
        {
            Time.timeScale = 1;
            audioSource.PlayOneShot(clic);
            pauseBtn.SetActive(true);
            pausePannel.SetActive(false);
            inGameUI.SetActive(true);
            // Resuming turns the intro text back on, but not actionText or ressourcePannel.
            introText.SetActive(true);
            isPause = false;
        }
        else
        {
            audioSource.PlayOneShot(clic);
            Time.timeScale = 0;
            pauseBtn.SetActive(false);
            pausePannel.SetActive(true);
            inGameUI.SetActive(false);
            introText.SetActive(false);
            actionText.SetActive(false);
            ressourcePannel.SetActive(false);
            isPause = true;
        }
        
    }
}
