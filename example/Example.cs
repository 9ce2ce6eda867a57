using UnityEngine;
using UnityEngine.UI;
using static System.Console;

// Does the engine's part: lays out a level, sends its messages, runs frames and prints what each job did.
public static class Example {

    static EnemyControls1 Enemy;
    static Animator EnemyAnimator;
    static Slider HealthBar;
    static BoxCollider Player, Obstacle;
    static AudioSource Sound;

    // Lays out the level, then sends Awake and Start.
    public static void Level(int buildIndex) {
        // This must come before any object is made, because the stub clears its object list here
        // and anything created earlier would vanish. It also records buildIndex, which section 7
        // varies.
        UnityEngine.SceneManagement.SceneManager.LoadScene(buildIndex);
        GameObject gameManager = new GameObject("GameManager");
        gameManager.AddComponent<TotalEnemies>();
        AudioManager audio = gameManager.AddComponent<AudioManager>();
        Sound = audio.audioSource = gameManager.AddComponent<AudioSource>();
        audio.shootClip = new AudioClip("Shoot");
        audio.enemyHittingClip = new AudioClip("EnemyHitting");
        audio.enemyDeathClip = new AudioClip("EnemyDeath");
        // Rotation (20, 30, 0) gives a forward of (0.47, -0.34, 0.81), the direction section 8
        // compares the health bar with.
        new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.rotation = Quaternion.Euler(20, 30, 0);
        Player = Box("Player", "Player", new Vector3(0, 1, 5));
        // AimPoint is the player's first child. Children don't follow their parent in the stub, so
        // section 3 moves it by hand through GetChild(0).
        Part("AimPoint", Player.gameObject, new Vector3(0, 1.3f, 5));
        // At x 5 the obstacle stands clear of the line from the enemy at the origin to the player
        // at z 5. Moving it to x 0 puts it halfway between them.
        Obstacle = Box("Obstacle", "Object", new Vector3(5, 1, 2.5f));

        GameObject enemy = new GameObject("Enemy") { tag = "Enemy" };
        EnemyAnimator = enemy.AddComponent<Animator>();
        enemy.AddComponent<Rigidbody>();
        enemy.AddComponent<AICharacterControl>();
        Enemy = enemy.AddComponent<EnemyControls1>();
        // Canvas is a child of the enemy, Bar is a child of Canvas, and the Slider sits on Bar.
        HealthBar = Part("Bar", Part("Canvas", enemy, Vector3.up * 2), Vector3.up * 2).AddComponent<Slider>();
        // A direct child named Spine is what the stub Animator's GetBoneTransform returns for the
        // spine bone.
        Part("Spine", enemy, Vector3.up);
        Enemy.shootPos = Part("ShootPos", enemy, new Vector3(0, 1.3f, 0.5f)).transform;
        Enemy.crossbowCollider = Part("Crossbow", enemy, Vector3.up).AddComponent<BoxCollider>();
        Enemy.crossbowCollider.enabled = false;
        Enemy.arrowPrefab = new GameObject("Arrow");
        Enemy.arrowPrefab.AddComponent<Rigidbody>();
        // 1 << 8 is 256, which selects only layer 8. Box gives that layer to the player and the
        // obstacle, while the crossbow collider stays on layer 0.
        Enemy.layerMask.value = 1 << 8;

        // Awake goes to every object before Start goes to any. Each GameObject here has exactly
        // one Transform, so each object gets each message once.
        foreach (string message in new[] { "Awake", "Start" }) {
            foreach (Transform t in Object.FindObjectsOfType<Transform>()) {
                t.gameObject.SendMessage(message);
            }
        }
    }

    /// <summary>
    /// The world position is set before parenting, since the stub's SetParent only records the
    /// child and never moves it.
    /// </summary>
    static GameObject Part(string name, GameObject parent, Vector3 position) {
        GameObject part = new GameObject(name);
        part.transform.position = position;
        part.transform.SetParent(parent.transform);
        return part;
    }

    static BoxCollider Box(string name, string tag, Vector3 position) {
        GameObject box = new GameObject(name) { tag = tag, layer = 8 };
        box.transform.position = position;
        return box.AddComponent<BoxCollider>();
    }

    /// <summary>
    /// Steps are a fixed 1/60 s, so 20 frames are about 0.33 s and 119 frames about 1.98 s.
    /// </summary>
    static void Frames(int count) {
        for (int i = 0; i < count; i++) {
            Time.Frame(1 / 60f);
        }
    }

    /// <summary>
    /// This reaches every script on the enemy. A null value suits handlers with no parameter,
    /// because Call then passes no arguments.
    /// </summary>
    static void Send(string message, object value) {
        Enemy.gameObject.SendMessage(message, value);
    }

    /// <summary>
    /// Each call adds a new object to the level, and section 6 later looks it up by name.
    /// </summary>
    static Collision PlayerArrow() {
        return new Collision(new GameObject("PlayerArrow") { tag = "PlayerArrow" });
    }

    static Collider PlayerHit() {
        return new GameObject("Sword") { tag = "PlayerHit" }.AddComponent<BoxCollider>();
    }

    public static void Main() {
        Level(0);
        Write("1. Spotting (locked, sees, timer on), the player entering 12 m off, leaving, entering 5 m off, leaving:");
        foreach ((float z, string message) in new[] { (12f, "OnTriggerEnter"), (12f, "OnTriggerExit"), (5f, "OnTriggerEnter"), (5f, "OnTriggerExit") }) {
            Player.transform.position = new Vector3(0, 1, z);
            Send(message, Player);
            Write($" {EnemyAnimator.GetBool("isLocked")} {Enemy.playerInSight} {Enemy.isTimerOn};");
        }
        WriteLine();

        Level(0);
        Send("OnTriggerEnter", Player);
        Write("2. Line of sight (sees, timer on, shots), obstacle on the ray, off, on:");
        foreach (float x in new[] { 0, 5, 0 }) {
            Obstacle.transform.position = new Vector3(x, 1, 2.5f);
            Frames(1);
            Write($" {Enemy.playerInSight} {Enemy.isTimerOn} {Sound.playedClips.Count};");
        }
        Enemy.GetComponent<AICharacterControl>().activateFightMode = true;
        Send("OnTriggerExit", Player);
        Write($" leaving in fight mode, locked {Enemy.isLocked}");
        Send("OnTriggerEnter", Player);
        WriteLine($", back {Enemy.isLocked}");

        WriteLine("3. Aiming (locked, body, spine and shootPos angles), the player a little up, far above, far below:");
        foreach (Vector3 place in new[] { new Vector3(4, 2, 3), new Vector3(0, 7, 5), new Vector3(0, -5, 5) }) {
            // A fresh level for each place means no turn from the previous place carries over.
            Level(0);
            Send("OnTriggerEnter", Player);
            Player.transform.position = place;
            Player.transform.GetChild(0).position = place + Vector3.up * 0.3f;
            Frames(1);
            WriteLine($"   {Enemy.isLocked} {Enemy.transform.eulerAngles} {GameObject.Find("Spine").transform.eulerAngles} {Enemy.shootPos.eulerAngles}");
        }

        Level(0);
        // One frame runs before the player enters, so the first shot is timed from a frame after
        // Start.
        Frames(1);
        Send("OnTriggerEnter", Player);
        WriteLine("4. Shooting, from a frame after Start (time, sound, Shoot, the arrow's place and force):");
        for (int frame = 1; frame < 200; frame++) {
            int shots = Sound.playedClips.Count;
            Frames(1);
            if (Sound.playedClips.Count > shots) {
                // A newly made object goes to the end of the level list, so the last Rigidbody
                // found belongs to the newest arrow.
                Rigidbody arrow = Object.FindObjectsOfType<Rigidbody>()[^1];
                // Time is printed from the frame counter because Time.time keeps running across
                // levels; frame 173 prints 2.88.
                WriteLine($"   {frame / 60f:0.00} s: {Sound.playedClips[^1].name} {EnemyAnimator.GetBool("Shoot")} {arrow.transform.position} {arrow.addedForce}");
            }
        }
        WriteLine($"   0.4 s on, Shoot {EnemyAnimator.GetBool("Shoot")}");

        Level(0);
        Write("5. Melee (FightAnimNo, 0.3 s on; crossbow collider at FightAnimStart, FightAnimEnds):");
        for (int i = 0; i < 4; i++) {
            Enemy.Fight();
            Write($" {EnemyAnimator.GetInteger("FightAnimNo")}");
            Frames(20);
            Write($" {EnemyAnimator.GetInteger("FightAnimNo")};");
        }
        foreach (string message in new[] { "FightAnimStart", "FightAnimEnds" }) {
            Send(message, null);
            Write($" {Enemy.crossbowCollider.enabled}");
        }
        WriteLine();

        Level(0);
        Write("6. Hits (health, bar, Hit, sounds) by a PlayerArrow, a PlayerHit, the obstacle:");
        // A Collision is sent as OnCollisionEnter and a bare Collider as OnTriggerEnter. The 20
        // frames before each hit let time move on between them.
        foreach (object hit in new object[] { PlayerArrow(), PlayerHit(), new Collision(Obstacle.gameObject) }) {
            Frames(20);
            Send(hit is Collision ? "OnCollisionEnter" : "OnTriggerEnter", hit);
            Write($" {Enemy.enemyHealth} {HealthBar.value} {EnemyAnimator.GetBool("Hit")} {Sound.playedClips.Count};");
        }
        WriteLine($" PlayerArrow left {GameObject.Find("PlayerArrow") != null}");

        Level(0);
        Send("OnTriggerEnter", Player);
        Write($"7. Death: enemies {TotalEnemies.currentEnemies}");
        while (!Enemy.isDead) {
            Send("OnTriggerEnter", PlayerHit());
        }
        Send("OnCollisionEnter", PlayerArrow());
        // 119 frames is about 1.98 s, so this check comes just short of 2 s after the fatal hits;
        // the two frames below take it past 2 s.
        Frames(119);
        Write($", {TotalEnemies.currentEnemies}, health {Enemy.enemyHealth} after one more hit; {Sound.playedClips[^2].name}, crossbow collider {Enemy.crossbowCollider.enabled}, kinematic {Enemy.GetComponent<Rigidbody>().isKinematic}, {Enemy.tag}, {EnemyAnimator.playedState}; in the level 2 s on {GameObject.Find("Enemy") != null}");
        Enemy.LockPlayer();
        Frames(2);
        WriteLine($", then {GameObject.Find("Enemy") != null}; LockPlayer once dead, locked {Enemy.isLocked}");
        Write("   a death by arrow (build index, tutorial part, proceedTutorial, enemies):");
        // Level sets the scene's build index. Tutorial.currentTutorialPart and PlayerPrefs are
        // static and survive it, so the part is set after Level, and a stored proceedTutorial
        // would carry into later pairs.
        foreach ((int buildIndex, int part) in new[] { (16, 8), (15, 9), (16, 9) }) {
            Level(buildIndex);
            Tutorial.currentTutorialPart = part;
            // Health is set to 1 so the single arrow below is the last hit.
            Enemy.enemyHealth = 1;
            Send("OnCollisionEnter", PlayerArrow());
            Write($" {buildIndex} {part} {PlayerPrefs.GetInt("proceedTutorial")} {TotalEnemies.currentEnemies};");
        }
        WriteLine();

        Level(0);
        // One frame lets each script's Update run before the bar is read.
        Frames(1);
        WriteLine($"8. Health bar {HealthBar.value} of {HealthBar.maxValue}, facing {HealthBar.transform.forward} as the camera {Camera.main.transform.forward}");
    }
}
