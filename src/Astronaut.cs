/*
 * Runs a one-button game on a physics body. While the character is alive, holding the left mouse
 * button (when the pointer is not over UI) pushes forceBone upward and raises the pitch of a
 * looping sound. Each frame the body's x is pinned to xTarget and crazinessFactor ramps toward 1.
 * Other scripts set isDead, after which gravity is zeroed and the beam shrinks. The subgame ends
 * after three seconds dead or on falling below the lower bound, and Reset prepares a new run.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Astronaut : Player
{
    public Rigidbody forceBone;
    public Transform xTarget;
    public UfoBeam ufoBeam;
    public WobbleCamera wobbleEffect;
    public CameraShake cameraShake;

    [HideInInspector]
    public bool isDead;
    public float boostStrength = 2f;
    /// <summary>
    /// x is the lower bound, and falling below it ends the game. y is the upper bound, and above it
    /// boosts are ignored.
    /// </summary>
    public Vector2 inputDeathzone = new Vector2(-8.5f, 8.5f);
    public float crazinessIncreaseSpeed = 0.25f;
    [HideInInspector]
    public float crazinessFactor;
    [HideInInspector]
    public bool doCraziness = true;

    AstronautSubgame mySubgame;
    AudioSource beamSoundSource;
    Vector3 forceBoneInitPos;
    float deathTimer;
    bool playerMadeInput;
    float beamSoundPitch = 0.5f;

    void Awake()
    {
        mySubgame = FindObjectOfType<AstronautSubgame>();
        beamSoundSource = GetComponent<AudioSource>();
        forceBoneInitPos = forceBone.transform.position;
    }

    void Update()
    {
        if(!isDead)
        {
            if(doCraziness)
            {
                // At the default 0.25 per second the factor reaches 1 after about four seconds. It
                // can overshoot slightly, then gets pinned to 1 on the next frame.
                if(crazinessFactor < 1f) crazinessFactor += Time.deltaTime * crazinessIncreaseSpeed;
                else crazinessFactor = 1f;
            }

            if(Input.GetMouseButton(0) && ! EventSystem.current.IsPointerOverGameObject())
            {
                // The pitch rises by 0.01 per frame while the button is held. The clamp below caps
                // it, so about 75 held frames take it from 0.5 to 1.25.
                beamSoundPitch += 0.01f;
                if(forceBone.transform.position.y < inputDeathzone.y)
                {
                    Boost(boostStrength);
                    
                    // Only the first accepted boost hides the instructions.
                    if(! playerMadeInput) 
                    {
                        playerMadeInput = true;
                        mySubgame.ToggleInstructions(false, 2f);
                    }
                }
            }

            if(Input.GetMouseButtonUp(0)) beamSoundPitch = 0.5f;

            // Until the first input, the body is held at y = 0 every frame, so it hovers even
            // though Reset zeroed gravity.
            if(! playerMadeInput) forceBone.transform.position = new Vector3(xTarget.position.x, 0f, forceBone.transform.position.z);
            else
            {
                // Gravity is global, and both Reset and death set it to zero, so it is restored
                // here once play starts.
                if(Physics.gravity.y != -9.81f) Physics.gravity = new Vector3(0f, -9.81f, 0f);
                forceBone.transform.position = new Vector3(xTarget.position.x, forceBone.transform.position.y, forceBone.transform.position.z);
            }
            beamSoundSource.pitch = Mathf.Clamp(beamSoundPitch, 0.5f, 1.25f);
        }
        else 
        {
            if(crazinessFactor != 0f) ResetCraziness();
            ufoBeam.Shrink();
            Physics.gravity = new Vector3(0f, 0f, 0f);
            deathTimer += Time.deltaTime;
            if(beamSoundSource.isPlaying) beamSoundSource.Stop();
        }
        // This sits outside the isDead branch, so a fall below inputDeathzone.x ends the game even
        // while alive, and EndGame is called on each frame the condition holds.
        if(deathTimer > 3f || forceBone.transform.position.y < inputDeathzone.x)
        {
            ufoBeam.Shrink();
            mySubgame.EndGame();
        }
    }

    void Boost(float strength)
    {
        if(forceBone != null)
            forceBone.AddForce(Vector3.up * strength);
    }

    public void Hit(Vector3 normal)
    {
        cameraShake.Shake(0.2f, 0.2f);
        mySubgame.audioController.Play2D("astronaut-hit", 1f, 1f, false);
        mySubgame.audioController.Play2D("astronaut-ufoBeam-stop", 1f, 1f, false);
    }

    public void ResetCraziness()
    {
        crazinessFactor = 0f;
        doCraziness = true;
        foreach(CrazyColor crazyColor in FindObjectsOfType<CrazyColor>())
            crazyColor.applyEffect = false;
        if(wobbleEffect != null)
            wobbleEffect.applyEffect = false;
    }


    public override void Reset()
    {
        isDead = false;
        doCraziness = true;
        deathTimer = 0f;
        crazinessFactor = 0f;
        playerMadeInput = false;
        beamSoundPitch = 0.5f;

        if(ufoBeam != null) ufoBeam.Reset();
        forceBone.transform.position = forceBoneInitPos;
        // Child bodies are stopped before the 5000 upward kick so leftover momentum does not carry
        // into the new run.
        foreach(Rigidbody rigidbody in transform.GetComponentsInChildren<Rigidbody>()) rigidbody.velocity = Vector3.zero;
        Boost(5000f);
        Physics.gravity = new Vector3(0f, 0f, 0f);

        if(beamSoundSource != null && ! beamSoundSource.isPlaying) beamSoundSource.Play();
    }
}
