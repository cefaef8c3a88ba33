using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Trigger around the station that lists the sale price and upgrade keys while the player is in
/// range.
/// </summary>
public class SpaceStationScript : MonoBehaviour
{
    public GameObject dialogBox;
    private Text text;
    //Show when collision is detect with the player
    void OnTriggerEnter2D(Collider2D other)
    {
        //If the player is near, dialogbox with instructions appear
        if (other.GetComponent<PlayerScript>() != null)
        {
            dialogBox.SetActive(true);
            // The price is read on each call, so after an upgrade the next stay frame shows the
            // new value.
            text.text = "Press V to sell (" + other.GetComponent<PlayerScript>().mineralPrice + "$/mineral)\nPress K to upgrade Cargo (10 000$)\nPress L to upgrade Laser (10 000$)\nPress M to upgrade selling price (10 000$)";
        }
    }

    //Show when stay at the collision
    void OnTriggerStay2D(Collider2D other)
    {
        //If the player is near, dialogbox with instructions appear
        if (other.GetComponent<PlayerScript>() != null)
        {
            // Repeated every frame in range so the price line stays current.
            dialogBox.SetActive(true);
            text.text = "Press V to sell (" + other.GetComponent<PlayerScript>().mineralPrice + "$/mineral)\nPress K to upgrade Cargo (10 000$)\nPress L to upgrade Laser (10 000$)\nPress M to upgrade selling price (10 000$)";
        }
    }

    //Show when leave the collision
    void OnTriggerExit2D(Collider2D other)
    {
        //if the player go away, close the dialogbox
        if (other.GetComponent<PlayerScript>() != null)
        {
            dialogBox.SetActive(false);
        }
    }

    void Start()
    {
        text = dialogBox.GetComponentInChildren<Text>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
