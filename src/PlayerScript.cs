using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Handles movement, mining, selling, upgrades, thruster effects and the HUD, all from Update.
/// </summary>
public class PlayerScript : MonoBehaviour
{
    //Speed of the player
    public float speed = 3.0f;

    //Size of the cargo
    private int cargoSize = 10000;

    //Cargo fill count
    private int cargoFill;

    //Corrected cargo fill count
    private float trueCargoFill = 0f;

    //Laser power
    public int laserPower = 1;

    //Player money count
    private int money;

    //Mineral selling price (10x)
    public int mineralPrice = 1;

    //Cargo upgrade count
    private int cargoSizeUpgrade = 1;

    //Vector2 for looking direction
    private Vector2 lookDirection = new Vector2(1,0);

    //Checking if his is laser
    private bool isMining;

    //Checking if something else should be displayed
    private bool isDisplay;

    //Rocket particles for moving animation
    public ParticleSystem SmokeRight;

    public ParticleSystem SmokeLeft;

    //Player physics
    Rigidbody2D rigidbody2d;

    //UI elements
    GameObject UIRessource;
    GameObject UIMoney;
    public GameObject RessourceTextGO;

    //To display action in game
    private Text ressourceText;

    //Audio elements
    public GameObject miningAudio;
    public GameObject motorAudio;
    public GameObject backgroundMusic;
    private AudioSource audioSource;
    private AudioSource audioSourceMining;
    private AudioSource audioSourceMotor;
    //AudioClip
    public AudioClip motorBlast;
    public AudioClip upgradeSound;
    public AudioClip deniedSound;
    public AudioClip sellSound;

    private float displayTime = 0f;

    void Start()
    {
        //find the player physic
        rigidbody2d = GetComponent<Rigidbody2D>();
        //find the player UI
        UIRessource = GameObject.FindGameObjectWithTag("RessourceAmount");
        UIMoney = GameObject.FindGameObjectWithTag("MoneyAmount");
        //Get sound components
        audioSource = GetComponent<AudioSource>();
        audioSourceMining = miningAudio.GetComponent<AudioSource>();
        audioSourceMotor = motorAudio.GetComponent<AudioSource>();
        //Getting display text components
        ressourceText = RessourceTextGO.GetComponent<Text>();
    }

    //Sound method
    public void PlaySound(AudioClip clip)
    {
        audioSource.PlayOneShot(clip);
    }

    void Update()
    {
        // Only an exact time scale of 1 runs gameplay; the pause screen sets it to 0.
        if (Time.timeScale == 1)
        {
            backgroundMusic.SetActive(true);
            //Get input stored in a variable
            float hInput = Input.GetAxis("Horizontal");
            float vInput = Input.GetAxis("Vertical");

            Vector2 move = new Vector2(hInput, vInput);

            //Make the player face the movement
            if (!Mathf.Approximately(move.x, 0.0f) || !Mathf.Approximately(move.y, 0.0f))
            {
                // Kept from the last nonzero input so the mining and station rays still aim
                // somewhere while the ship is idle.
                lookDirection.Set(move.x, move.y);
                lookDirection.Normalize();
            }

            //Move the player with physic active by making
            //the movement corresponding to the look direction
            Vector2 position = rigidbody2d.position;
            position = position + move * speed * Time.deltaTime;

            rigidbody2d.MovePosition(position);

            //If you stop mining
            if (Input.GetKeyUp(KeyCode.X))
            {
                //Stop sound and action
                audioSourceMining.Stop();
                isMining = false;
                RessourceTextGO.SetActive(false);
            }

            //If mining is pressed
            if (Input.GetKey(KeyCode.X))
            {
                //Create ray of 5 units in front of the player
                RaycastHit2D hit = Physics2D.Raycast(rigidbody2d.position, lookDirection, 5.0f, LayerMask.GetMask("Asteroid"));
                if (hit.collider != null)
                {
                    //Disable is display if something was
                    isDisplay = false;
                    RessourceTextGO.SetActive(true);
                    //If it find asteroid in front of him
                    AsteroidScript asteroid = hit.collider.GetComponent<AsteroidScript>();

                    //Sound if is mining is false and cargo isn't full
                    if (!isMining && cargoFill != cargoSize)
                    {
                        //play sound mining and destroying asteroid
                        audioSourceMining.Play();
                        PlaySound(motorBlast);
                        isMining = true;
                    }

                    //Mining stuff. 4 cases, each checking the amount a frame takes
                    float miningAmount = (laserPower * Time.deltaTime) * 100;

                    //First if mining amount + cargo fill <= cargo size AND resource asteroid - mining amount >= 0
                    //Give mineral, Take mineral off asteroid
                    if (cargoFill + miningAmount <= cargoSize && asteroid.ressourceAmount - miningAmount >= 0f)
                    {
                        asteroid.ressourceAmount -= miningAmount;
                        trueCargoFill += miningAmount;
                        // The float total keeps the fractions the integer count would drop each
                        // frame.
                        cargoFill = (int)trueCargoFill;
                    }
                    //Else if resource asteroid - mining amount < 0 AND the rest fits in the cargo
                    //Take mineral off asteroid, Give mineral
                    else if ((asteroid.ressourceAmount - miningAmount) < 0 && cargoFill + asteroid.ressourceAmount <= cargoSize)
                    {
                        trueCargoFill += asteroid.ressourceAmount;
                        cargoFill = (int)trueCargoFill;
                        asteroid.ressourceAmount = 0;
                    }
                    //If mining amount + cargo fill > cargo size AND cargo fill != cargo size
                    //Put mineral to max, Take mineral off asteroid
                    else if ((cargoFill + miningAmount) > cargoSize && cargoFill != cargoSize)
                    {
                        // Fills the hold exactly; the asteroid loses only what fitted.
                        int tempCargoAmount = cargoSize - cargoFill;
                        trueCargoFill = cargoSize;
                        cargoFill = cargoSize;
                        asteroid.ressourceAmount -= tempCargoAmount;
                    }
                    //Else Stop mining noise
                    else
                    {
                        audioSourceMining.Stop();
                    }

                    //Text correction
                    if ((int)asteroid.ressourceAmount != 1)
                    {
                        ressourceText.text = "There are " + (int)asteroid.ressourceAmount + " ressources left in this asteroid.";
                    }
                    else
                    {
                        ressourceText.text = "There is " + (int)asteroid.ressourceAmount + " ressource left in this asteroid.";
                    }
                }
                //If it find nothing disable all
                else
                {
                    audioSourceMining.Stop();
                    isMining = false;
                    RessourceTextGO.SetActive(false);
                }
            }

            //Selling
            if (Input.GetKeyDown(KeyCode.V))
            {
                RaycastHit2D hit = Physics2D.Raycast(rigidbody2d.position, lookDirection, 5.0f, LayerMask.GetMask("Station"));
                if (hit.collider != null)
                {
                    if (cargoFill != 0)
                    {
                        audioSource.PlayOneShot(sellSound);
                        // Each integer unit sells for mineralPrice; at price 3 a hold of 10000
                        // gives 30000.
                        money += cargoFill * mineralPrice;
                        cargoFill = 0;
                        // Both counters reset so fractional leftovers are not carried into the
                        // next hold.
                        trueCargoFill = 0f;
                    }
                }
            }

            //Cargo size upgrade
            if (Input.GetKeyDown(KeyCode.K))
            {
                RaycastHit2D hit = Physics2D.Raycast(rigidbody2d.position, lookDirection, 5.0f, LayerMask.GetMask("Station"));
                if (hit.collider != null)
                {
                    // Each upgrade costs 10000 and adds 5000 capacity; starting at level 1 the cap
                    // of 10 allows nine purchases, up to 55000.
                    if (money >= 10000 && cargoSizeUpgrade < 10)
                    {
                        money -= 10000;
                        cargoSizeUpgrade++;
                        cargoSize += 5000;
                        audioSource.PlayOneShot(upgradeSound);
                        RessourceTextGO.SetActive(true);
                        isDisplay = true;
                        // Restarting the timer gives every message a full 3 seconds on screen.
                        displayTime = 0f;
                        ressourceText.text = "You upgraded your cargo !";
                    }
                    else if (cargoSizeUpgrade >= 10)
                    {
                        audioSource.PlayOneShot(deniedSound);
                        RessourceTextGO.SetActive(true);
                        isDisplay = true;
                        displayTime = 0f;
                        ressourceText.text = "You already upgraded your cargo to its maximum";
                    }
                    else
                    {
                        audioSource.PlayOneShot(deniedSound);
                        RessourceTextGO.SetActive(true);
                        isDisplay = true;
                        displayTime = 0f;
                        ressourceText.text = "You do not have enough money";
                    }
                }
            }

            //Laser size upgrade
            if (Input.GetKeyDown(KeyCode.L))
            {
                RaycastHit2D hit = Physics2D.Raycast(rigidbody2d.position, lookDirection, 5.0f, LayerMask.GetMask("Station"));
                if (hit.collider != null)
                {
                    // Laser power runs 1 to 10; it scales both the mining rate and the bar below.
                    if (money >= 10000 && laserPower < 10)
                    {
                        money -= 10000;
                        laserPower++;
                        audioSource.PlayOneShot(upgradeSound);
                        RessourceTextGO.SetActive(true);
                        isDisplay = true;
                        displayTime = 0f;
                        ressourceText.text = "You upgraded your laser !";
                    }
                    else if (laserPower >= 10)
                    {
                        audioSource.PlayOneShot(deniedSound);
                        RessourceTextGO.SetActive(true);
                        isDisplay = true;
                        displayTime = 0f;
                        ressourceText.text = "You already upgraded your laser to its maximum";
                    }
                    else
                    {
                        audioSource.PlayOneShot(deniedSound);
                        RessourceTextGO.SetActive(true);
                        isDisplay = true;
                        displayTime = 0f;
                        ressourceText.text = "You do not have enough money";
                    }
                }
            }

            //Money selling price upgrade
            if (Input.GetKeyDown(KeyCode.M))
            {
                RaycastHit2D hit = Physics2D.Raycast(rigidbody2d.position, lookDirection, 5.0f, LayerMask.GetMask("Station"));
                if (hit.collider != null)
                {
                    // Selling price runs 1 to 10 per unit, shown on the station prompt.
                    if (money >= 10000 && mineralPrice < 10)
                    {
                        money -= 10000;
                        mineralPrice++;
                        audioSource.PlayOneShot(upgradeSound);
                        RessourceTextGO.SetActive(true);
                        isDisplay = true;
                        displayTime = 0f;
                        ressourceText.text = "You upgraded the currency !";
                    }
                    else if (mineralPrice >= 10)
                    {
                        audioSource.PlayOneShot(deniedSound);
                        RessourceTextGO.SetActive(true);
                        isDisplay = true;
                        displayTime = 0f;
                        ressourceText.text = "You already upgraded the currency to its maximum";
                    }
                    else
                    {
                        audioSource.PlayOneShot(deniedSound);
                        RessourceTextGO.SetActive(true);
                        isDisplay = true;
                        displayTime = 0f;
                        ressourceText.text = "You do not have enough money";
                    }
                }
            }

            //Change rotation of player depending of the walking direction
            //To the left
            if (Input.GetKey(KeyCode.Q) || Input.GetKey(KeyCode.LeftArrow))
            {
                rigidbody2d.rotation = 90;
                if (!audioSourceMotor.isPlaying)
                {
                    audioSourceMotor.Play();
                }
                // Only the right emitter is checked; both are started together so they stay in
                // step.
                if (SmokeRight.isStopped == true)
                {
                    SmokeLeft.Play();
                    SmokeRight.Play();
                }
            }
            //to the bottom
            else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
            {
                rigidbody2d.rotation = 180;
                if (!audioSourceMotor.isPlaying)
                {
                    audioSourceMotor.Play();
                }
                if (SmokeRight.isStopped == true)
                {
                    SmokeLeft.Play();
                    SmokeRight.Play();
                }
            }
            //to the right
            else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            {
                rigidbody2d.rotation = 270;
                if (!audioSourceMotor.isPlaying)
                {
                    audioSourceMotor.Play();
                }
                if (SmokeRight.isStopped == true)
                {
                    SmokeLeft.Play();
                    SmokeRight.Play();
                }
            }
            //to the top
            else if (Input.GetKey(KeyCode.Z) || Input.GetKey(KeyCode.UpArrow))
            {
                rigidbody2d.rotation = 0;
                if (!audioSourceMotor.isPlaying)
                {
                    audioSourceMotor.Play();
                }
                if (SmokeRight.isStopped == true)
                {
                    SmokeLeft.Play();
                    SmokeRight.Play();
                }
            }
            //stop moving
            else
            {
                audioSourceMotor.Stop();
                SmokeLeft.Stop();
                SmokeRight.Stop();
            }

            //Change rotation of player depending of the walking direction
            //Left AND bottom
            if ((Input.GetKey(KeyCode.Q) && Input.GetKey(KeyCode.S)) || (Input.GetKey(KeyCode.LeftArrow) && Input.GetKey(KeyCode.DownArrow)))
            {
                rigidbody2d.rotation = 135;
            }
            //Bottom AND right
            else if ((Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.D)) || (Input.GetKey(KeyCode.DownArrow) && Input.GetKey(KeyCode.RightArrow)))
            {
                rigidbody2d.rotation = 225;
            }
            //Right AND top
            else if ((Input.GetKey(KeyCode.D) && Input.GetKey(KeyCode.Z)) || (Input.GetKey(KeyCode.RightArrow) && Input.GetKey(KeyCode.UpArrow)))
            {
                rigidbody2d.rotation = 315;
            }
            //Top AND left
            else if ((Input.GetKey(KeyCode.Z) && Input.GetKey(KeyCode.Q)) || (Input.GetKey(KeyCode.UpArrow) && Input.GetKey(KeyCode.LeftArrow)))
            {
                rigidbody2d.rotation = 45;
            }

            if (isDisplay)
            {
                displayTime += Time.deltaTime;
            }

            // Clears upgrade and sale messages after 3 seconds; mining turns isDisplay off, so its
            // text is not hidden by this timer.
            if (displayTime >= 3)
            {
                displayTime = 0f;
                isDisplay = false;
                RessourceTextGO.SetActive(false);
            }

            //Update player UI
            UIMoney.GetComponent<Text>().text = ("" + money);
            UIRessource.GetComponent<Text>().text = (cargoFill + "/" + cargoSize);

            //Update upgrade UI
            StarBarEco.instance.SetValue(mineralPrice / 10f);
            StarBarCargo.instance.SetValue(cargoSizeUpgrade / 10f);
            StarBarLaser.instance.SetValue(laserPower / 10f);
        }
        //If game is stopped, stop sound and animation
        else
        {
            // The ship stays where it is while paused because movement lives only in the branch
            // above.
            audioSourceMotor.Stop();
            audioSourceMining.Stop();
            isMining = false;
            backgroundMusic.SetActive(false);
        }
    }
}
