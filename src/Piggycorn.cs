/*
 * Player character for the Piggycorn subgame: a mouse press launches it, after which it rises to a
 * fixed height and then steers by rotating while the world scrolls past. The ground, background
 * and scrolling items read launched, launchedPosition, currentSpeed and speed from this object to
 * decide how far to move each frame. Touching a PiggycornScroller tagged Bonus scores a point and
 * one tagged Malus ends the game; leaving the view or blend shape 0 reaching 0 also ends it. Reset
 * returns it to its start and clears the spawners and scenery.
 */
using UnityEngine;

public class Piggycorn : Player {
    #region Public fields

    [HideInInspector]
    public Vector3 launchedPosition;
    [HideInInspector]
    public bool launched;
    [HideInInspector]
    public float height;
    [HideInInspector]
    public float currentSpeed;

    public float launchHeight = 4;
    public float speed = 5f;
    public float maxSpeed = 15f;
    public float turnSpeed = 2f;

    public ParticleSystem bonusParticles;
    public ParticleSystem tailParticles;

    #endregion

    #region Private fields

    private PiggycornSubgame mySubgame;
    private Animator myAnimator;
    private SkinnedMeshRenderer myRenderer;

    private PiggycornGround[] backgroundElements;
    private PiggycornSpawner[] spawners;
    private PiggycornBackground background;
    private CameraShake cameraShake;
    private float direction;
    private bool centered;
    private Quaternion initRotation;

    private Transform ragdoll;

    private void Awake() {
        myAnimator = GetComponentInChildren<Animator>();
        mySubgame = FindObjectOfType<PiggycornSubgame>();
        backgroundElements = FindObjectsOfType<PiggycornGround>();
        spawners = FindObjectsOfType<PiggycornSpawner>();
        cameraShake = FindObjectOfType<CameraShake>();
        background = FindObjectOfType<PiggycornBackground>();
        myRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
        // Computed once from the scene position, so Reset can recover the start point by
        // subtracting launchHeight again.
        launchedPosition = new Vector3(transform.position.x, transform.position.y + launchHeight, transform.position.z);
        initRotation = transform.rotation;
    }

    private void Update() {
        #region Desktop controls

        // A and D set the turn direction while held; releasing either key stops turning even if
        // the other is still held.
        if (Input.GetKeyDown(KeyCode.A)) {
            direction = 1;
        } else if (Input.GetKeyUp(KeyCode.A)) {
            direction = 0;
        }

        if (Input.GetKeyDown(KeyCode.D)) {
            direction = -1;
        } else if (Input.GetKeyUp(KeyCode.D)) {
            direction = 0;
        }

        #endregion

        // The launch block runs only on the first held frame, because launched stays true until
        // Reset; releasing the button zeroes direction.
        if (Input.GetMouseButton(0)) {
            if (!launched) {
                launched = true;
                myAnimator.SetBool("Hit", true);

                foreach (PiggycornSpawner spawner in spawners) {
                    spawner.allowSpawning = true;
                }

                tailParticles.Play();
                mySubgame.audioController.Play2D("pig-start", 1, Random.Range(0.8f, 1), false);
                mySubgame.ToggleInstructions(false, 2);
            }
        } else if (Input.GetMouseButtonUp(0)) {
            direction = 0;
        }

        if (launched) {
            //End game if out of view
            if (!myRenderer.isVisible) {
                mySubgame.EndGame();

                foreach (PiggycornSpawner spawner in spawners) {
                    spawner.allowSpawning = false;
                    spawner.Reset();
                }
            }

            myAnimator.SetBool("Hit", true);

            //End game if shape 0 is 0
            if (myRenderer.GetBlendShapeWeight(0) == 0) {
                mySubgame.EndGame();
            }

            #region Launch

            // Launch phase: the pig slides straight to launchedPosition at twice speed. centered
            // becomes true on the first frame it is already there and stays true until Reset.
            if (transform.position != launchedPosition && !centered) {
                Vector3 newPosition = Vector3.MoveTowards(transform.position, launchedPosition, Time.deltaTime * speed * 2);
                transform.position = newPosition;
            } else if (!centered) {
                centered = true;
            }

            #region Roll forward

            if (centered) {
                // Below launch height, or with its nose pointing down, the pig moves along its own
                // up axis at currentSpeed. At or above that height and facing up it moves only
                // sideways, by up.x times speed, while the scenery scripts scroll downward; facing
                // straight up, up.x is 0, so it holds its x.
                if (transform.position.y < launchedPosition.y || transform.up.y < 0) {
                    transform.position += transform.up * Time.deltaTime * currentSpeed;
                } else {
                    transform.position = new Vector3(transform.position.x + transform.up.x * Time.deltaTime * speed, transform.position.y, transform.position.z);
                }

                // Adds direction times turnSpeed degrees around z on every frame, so the rate is
                // per frame rather than per second.
                Vector3 newRotation = new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z + direction * turnSpeed);
                transform.rotation = Quaternion.Euler(newRotation);
            }

            #endregion

            #endregion
        }
    }

    /// <summary>
    /// Same effect as holding A (1) or D (-1); 0 stops turning.
    /// </summary>
    public void Navigate(int _direction) {
        direction = _direction;
    }

    /// <summary>
    /// Only colliders carrying a PiggycornScroller count. The item is destroyed and the Buff
    /// animation plays whatever its tag.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other) {
        if (other.GetComponent<PiggycornScroller>()) {
            Destroy(other.gameObject);
            myAnimator.SetTrigger("Buff");

            if (other.tag == "Bonus") {
                mySubgame.AddScore(1);

                if (bonusParticles != null) {
                    bonusParticles.Clear();
                    bonusParticles.Emit(25);
                    mySubgame.audioController.Play2D("pig-eat", 1, Random.Range(0.8f, 1), false);
                }
            } else if (other.tag == "Malus") {
                if (cameraShake != null) {
                    cameraShake.Shake(0.2f, 0.3f);
                }

                // The integer range excludes 3, so the sound is pig-fart1 or pig-fart2.
                int random = Random.Range(1, 3);
                mySubgame.audioController.Play2D("pig-fart" + random, 1, Random.Range(0.8f, 1), false);

                foreach (PiggycornSpawner spawner in spawners) {
                    spawner.allowSpawning = false;
                    spawner.Reset();
                }

                mySubgame.EndGame();
            }
        }
    }

    public override void Reset() {
        // launchedPosition minus launchHeight is the position captured in Awake.
        transform.position = new Vector3(launchedPosition.x, launchedPosition.y - launchHeight, launchedPosition.z);
        transform.rotation = initRotation;
        direction = 0;
        height = 0;
        launched = false;
        centered = false;

        foreach (PiggycornSpawner spawner in spawners) {
            spawner.allowSpawning = false;
            spawner.Reset();
        }

        foreach (PiggycornGround ground in backgroundElements) {
            ground.Reset();
        }

        background.Reset();
        tailParticles.Stop();
        tailParticles.Clear();

        // Restores full weight, so the zero-weight end check does not fire straight after a
        // restart.
        myRenderer.SetBlendShapeWeight(0, 100);

        // With currentSpeed equal to speed, the scroll ratio that the scenery scripts compute is
        // 1.
        currentSpeed = speed;
        myAnimator.SetBool("Hit", false);
        myAnimator.Play("Spawn");
    }

    #endregion
}
