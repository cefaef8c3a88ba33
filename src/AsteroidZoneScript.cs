using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Trigger zone around an asteroid that shows the mining prompt and removes the asteroid once its
/// stock is empty.
/// </summary>
public class AsteroidZoneScript : MonoBehaviour
{
   public AudioClip destroySound;
   public GameObject dialogBox;
   private Text text;
   private PlayerScript playerScript;
   private AsteroidScript asteroid;
   //Show when collision is detect with the player
    private void OnTriggerEnter2D(Collider2D other)
    {
        //If the player is near, dialogbox with instructions appear
        if (other.GetComponent<PlayerScript>() != null)
        {
            playerScript = other.GetComponent<PlayerScript>();
            dialogBox.SetActive(true);
            text.text = "Press X to mine";
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        //if the player go away, close the dialogbox
        if (other.GetComponent<PlayerScript>() != null)
        {
            dialogBox.SetActive(false);
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.GetComponent<PlayerScript>() != null)
        {
            // Refreshed every frame in range so the destroy call below gets the last player that
            // was nearby.
            playerScript = other.GetComponent<PlayerScript>();
            dialogBox.SetActive(true);
            text.text = "Press X to mine";
        }
    }

    void Start()
    {
        asteroid = GetComponentInParent<AsteroidScript>();
        text = dialogBox.GetComponentInChildren<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Mining never takes the stock below 0: it ends at exactly 0.
        if (asteroid.ressourceAmount == 0)
        {
            // playerScript is set by a trigger; before one, the asteroid goes without the sound.
            asteroid.DestroyAsteroid(playerScript, destroySound);
        }
    }
}
