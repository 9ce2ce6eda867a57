/*
 * Runs one crossbow enemy. It notices the player through a trigger zone and a forward raycast,
 * turns and bends its spine toward them, and fires arrows on a timer. It also takes hits and, once
 * its health is used up, plays a death sequence. Update does the sensing, aiming and timing each
 * frame and shares isLocked, playerInSight, isTimerOn and timer with the trigger and collision
 * handlers. ClampAngle also toggles the lock through LockPlayer as a side effect. Animator flags
 * are cleared by the reset methods, which Invoke calls by name 0.3 seconds after they are set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EnemyControls1 : MonoBehaviour {

    private GameObject GameManager;
    /// <summary>
    /// Filled in Start from the object Awake found, so Awake must have run first.
    /// </summary>
    private AudioManager audioComponent;
    private Transform Player;
    private int fightAnimNo;
    private Animator enemyAnim;
    private Transform enemySpine;
    private Rigidbody enemyRigid;
    private Slider healthSlider;
    /// <summary>
    /// Remembers across frames whether the spine pitch counts as upward. An angle between max and
    /// 300 keeps the previous value.
    /// </summary>
    private bool Up;
    private float timer;
    private RaycastHit hit;
    private Vector3 fwd;
    /// <summary>
    /// Set only when an "Object" blocks the ray while the player is in sight. A later "Player" hit
    /// restores sight only while it is set.
    /// </summary>
    private bool isInMid;

    [HideInInspector]
    public bool isHit, isTimerOn, playerInSight, isLocked, isDead, isFightTimerOn;
    public LayerMask layerMask;
    [Space(3)]
    public BoxCollider crossbowCollider;
    public GameObject arrowPrefab;
    public Transform shootPos;
    public bool canShoot = true;

    [Space(3)]
    public float MaxclampLimit = 30, MinclampLimit = 30;
    public float HeightLimit = 325;
    public float LowerLimit = 29;
    [Space(2)]
    public float throwForce = 1500;
    public float maxShootTime = 2;
    public int enemyHealth = 5;
    public int detectionSight = 10;

    private void Awake() {
        GameManager = GameObject.Find("GameManager");
        Player = GameObject.Find("Player").transform;
        healthSlider = transform.GetChild(0).GetChild(0).GetComponent<Slider>();
    }
    // Start is called before the first frame update
    void Start() {

        enemyAnim = GetComponent<Animator>();
        enemyRigid = GetComponent<Rigidbody>();
        enemySpine = enemyAnim.GetBoneTransform(HumanBodyBones.Spine);
        audioComponent = GameManager.GetComponent<AudioManager>();
        healthSlider.maxValue = enemyHealth;
        healthSlider.value = healthSlider.maxValue;

        fightAnimNo = 0;
        // Starting above maxShootTime means the first chance to shoot is not delayed, because
        // Update does not reset a timer that is past the limit.
        timer = maxShootTime + 1;

        isDead = playerInSight = isTimerOn = false;

    }

    // Update is called once per frame
    void Update() {

        // Turns the health bar to the camera's orientation so it reads flat on screen.
        healthSlider.transform.LookAt(healthSlider.transform.position + Camera.main.transform.rotation * Vector3.forward, Camera.main.transform.rotation * Vector3.up);

        fwd = shootPos.transform.TransformDirection(Vector3.forward);

        #region detectionCode
        // The 22.07 range ray is ignored while AICharacterControl's fight mode is active, so melee
        // combat does not change sight.
        if (Physics.Raycast(shootPos.position, fwd, out hit, 22.07f, layerMask) && !GetComponent<AICharacterControl>().activateFightMode) {

            if (playerInSight) {
                if (hit.transform.tag.Equals("Object") && !isInMid) {
                    isInMid = true;
                    playerInSight = false;
                    isTimerOn = false;
                }

            } else if (hit.transform.tag.Equals("Player") && isInMid) {
                isInMid = false;
                isTimerOn = true;
                playerInSight = true;
                timer = 0;
            }

        }
        #endregion

        if (isLocked && !isDead && canShoot) {

            //rotation
            Vector3 targetPostition = new Vector3(Player.position.x,
                                        this.transform.position.y,
                                        Player.position.z);

            // Lerp only shortens the step toward the player's level position, so the facing
            // direction is the same for any positive factor.
            Vector3 aimTarget = Vector3.Lerp(transform.position, targetPostition, 0.1f * Time.deltaTime);
            transform.LookAt(aimTarget);


            Vector3 targetPos = Player.position - enemySpine.position;

            Quaternion lookRotation = Quaternion.LookRotation(targetPos);

            // eulerAngles.x arrives in the 0 to 360 range, so pitch above the horizon comes in
            // near 360 rather than as a negative number.
            float clampedX = ClampAngle(lookRotation.eulerAngles.x, -MinclampLimit, MaxclampLimit);
            Quaternion rotation = Quaternion.Euler(clampedX, enemySpine.eulerAngles.y, enemySpine.eulerAngles.z);
            enemySpine.rotation = rotation;


            // Aims at the player's first child rather than its root.
            shootPos.LookAt(Player.transform.GetChild(0).transform.position);

            if (playerInSight && timer >= maxShootTime) {

                Shoot();
            }

        }

        // The timer advances at 0.7 per second, so the default maxShootTime of 2 gives about 2.9
        // seconds between shots; past the limit it waits for Shoot, else an off timer resets to 0.
        if (isTimerOn && timer <= maxShootTime) {
            timer += 0.7f * Time.deltaTime;
        } else if (timer <= maxShootTime) {
            timer = 0;
        }

    }

    /// <summary>
    /// Takes a 0 to 360 pitch and returns it clamped to min to max. For example, with Up set, 340
    /// becomes -20 and passes through the clamp unchanged. Every call whose angle falls between 250
    /// and HeightLimit flips the lock, and so does hitting LowerLimit.
    /// </summary>
    public float ClampAngle(float angle, float min, float max) {
        angle %= 360;

        if ((angle >= -360F) && (angle <= 360F)) {

            if (angle > 250 && angle < HeightLimit) {
                LockPlayer();
            }

            if (angle >= 300) {
                Up = true;
            } else if (angle <= max) {
                Up = false;
            }

            if (angle > max && Up) {
                angle -= 360;
            }


            if (angle >= LowerLimit && !Up) {
                angle = LowerLimit;
                LockPlayer();
            }
        }
        // With the defaults min is -30 and max is 30, so -20 stays -20 and 45 becomes 29.
        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// Toggles rather than sets the lock, so callers that need a particular state test isLocked
    /// first. Calls from ClampAngle flip it unconditionally.
    /// </summary>
    public void LockPlayer() {
        if (!isDead) {
            isLocked = !isLocked;
            enemyAnim.SetBool("isLocked", isLocked);
        }
    }

    public void Shoot() {
        // Repeats Update's checks so outside callers cannot fire early or after death.
        if (isLocked && timer >= maxShootTime && !isDead) {

            audioComponent.ShootSound();

            enemyAnim.SetBool("Shoot", true);
            Invoke("resetShootAnim", 0.3f);

            // Restarting the timer with isTimerOn set makes Update count up to the next shot.
            timer = 0;
            isTimerOn = true;

            GameObject arrow = Instantiate(arrowPrefab);

            // a transform to get the magnitude and pointing position of the shoot position
            arrow.transform.position = shootPos.transform.TransformPoint(Vector3.forward);
            // assign rotation of the shoot pos with the arrow
            arrow.transform.rotation = shootPos.transform.rotation;
            // add force to the arrow
            arrow.GetComponent<Rigidbody>().AddForce(shootPos.forward * throwForce);
        }
    }

    public void Fight() {
        if (!isDead) {
            // Cycles the attack index 1, 2, 3, 0. The fourth call sends 0, which is the same value
            // resetFightAnim sets.
            if (fightAnimNo < 3) {
                fightAnimNo++;
            } else {
                fightAnimNo = 0;
            }
            enemyAnim.SetInteger("FightAnimNo", fightAnimNo);
            Invoke("resetFightAnim", 0.3f);
        }
    }

    /// <summary>
    /// A "PlayerArrow" hit costs one health point.
    /// </summary>
    void OnCollisionEnter(Collision col) {
        if (col.transform.tag.Equals("PlayerArrow")) {

            isHit = true;
            Destroy(col.gameObject);
            enemyAnim.SetBool("Hit", true);
            Invoke("resetHitAnim", 0.3f);
            enemyHealth--;
            healthSlider.value = enemyHealth;
            audioComponent.EnemyHittingSound();
        }

        // The death block runs on any collision once health is at zero. The isDead check stops
        // currentEnemies from being decremented twice.
        if (!isDead && enemyHealth <= 0) {

            healthSlider.value = 0;
            audioComponent.EnemyDeathSound();
            crossbowCollider.enabled = false;
            TotalEnemies.currentEnemies--;
            enemyRigid.isKinematic = true;
            transform.tag = "Untagged";
            isDead = true;
            enemyAnim.Play("Death");

            // Finishing the enemy in build index 16 during tutorial part 9 stores a PlayerPrefs
            // flag that lets the tutorial go on.
            if (SceneManager.GetActiveScene().buildIndex == 16 && Tutorial.currentTutorialPart == 9) {
                PlayerPrefs.SetInt("proceedTutorial", 1);
            }

            Invoke("RemoveBody", 2);
        }

    }

    void OnTriggerEnter(Collider col) {
        if (!isDead) {
            if (col.tag.Equals("Player")) {

                float distanceFromPlayer = Vector3.Distance(transform.position, Player.position);

                // The trigger counts as sight only within detectionSight of the player. Locking
                // happens only when the enemy is not already locked, because LockPlayer toggles.
                if (distanceFromPlayer <= detectionSight) {
                    playerInSight = true;
                    isTimerOn = true;
                    if (!isLocked) {
                        LockPlayer();
                    }
                }
            }

            if (col.transform.tag.Equals("PlayerHit")) {
                audioComponent.EnemyHittingSound();
                enemyAnim.SetBool("Hit", true);
                Invoke("resetHitAnim", 0.3f);
                enemyHealth--;
                healthSlider.value = enemyHealth;
            }

            // Melee "PlayerHit" damage leads to the same death steps as arrows, except for the
            // tutorial flag.
            if (enemyHealth <= 0) {
                healthSlider.value = 0;
                audioComponent.EnemyDeathSound();
                crossbowCollider.enabled = false;
                TotalEnemies.currentEnemies--;
                enemyRigid.isKinematic = true;
                transform.tag = "Untagged";
                isDead = true;
                enemyAnim.Play("Death");
                Invoke("RemoveBody", 2);

            }


        }
    }

    /// <summary>
    /// Invoked two seconds after death so the death animation can play first.
    /// </summary>
    void RemoveBody() {

        Destroy(this.gameObject);
    }

    void OnTriggerExit(Collider col) {

        //clear the target if the player moves away from the AI's detection sight

        if (col.tag.Equals("Player") && !isDead && !GetComponent<AICharacterControl>().activateFightMode) {

            playerInSight = false;
            isTimerOn = false;
            // Unlocks only if locked, because LockPlayer toggles. The exit is ignored in fight
            // mode so the enemy keeps its target in melee.
            if (isLocked) {
                LockPlayer();
            }
        }
    }

    void resetFightAnim() {
        enemyAnim.SetInteger("FightAnimNo", 0);
    }

    void resetShootAnim() {
        enemyAnim.SetBool("Shoot", false);
    }

    void resetReloadAnim() {
        enemyAnim.SetBool("Reload", false);
    }

    void resetHitAnim() {
        enemyAnim.SetBool("Hit", false);
    }

    /// <summary>
    /// Driven by animation events so the crossbow collider only hits during the swing.
    /// </summary>
    public void FightAnimStart() {
        crossbowCollider.enabled = true;
    }

    public void FightAnimEnds() {
        crossbowCollider.enabled = false;
    }
}
