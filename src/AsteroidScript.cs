using UnityEngine;

/// <summary>
/// Holds a resource stock rolled once at start from its class, drained by the player's laser and
/// removed once it reaches zero.
/// </summary>
public class AsteroidScript : MonoBehaviour
{
    public int classAsteroid = 1;

    public float ressourceAmount;

    // Start is called before the first frame update
    void Start()
    {
        // Only classes 1 to 6 roll a stock; any other class keeps the inspector value, which
        // defaults to 0.
        if(classAsteroid == 1) //Class 1 carbon
        {
            ressourceAmount = UnityEngine.Random.Range(100f, 2000f);
        }
        else if(classAsteroid == 2) //Class 2 Silicate
        {
            ressourceAmount = UnityEngine.Random.Range(2000f, 7000f);
        }
        else if(classAsteroid == 3) //Class 3 Aluminium
        {
            ressourceAmount = UnityEngine.Random.Range(10000f, 15000f);
        }
        else if(classAsteroid == 4) //Class 4 titane
        {
            ressourceAmount = UnityEngine.Random.Range(50000f, 55000f);
        }
        else if(classAsteroid == 5) //Class 5 diamond
        {
            ressourceAmount = UnityEngine.Random.Range(70000f, 75000f);
        }
        else if(classAsteroid == 6) //Class 6 Platinium
        {
            ressourceAmount = UnityEngine.Random.Range(100000f, 150000f);
        }
    }

    //Destroy when ressources are empty
    public void DestroyAsteroid(PlayerScript player, AudioClip destroySound)
    {
        // The sound plays through the player's source because this object is destroyed on the next
        // line; with no player nearby yet, there is no sound.
        if (player != null)
        {
            player.PlaySound(destroySound);
        }
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
