/*
 * Stores the number of EnemyControls1 components in a static field when Start runs.
 */
using UnityEngine;

public class TotalEnemies : MonoBehaviour {

    public static int currentEnemies;

    void Start() {
        currentEnemies = FindObjectsOfType<EnemyControls1>().Length;
    }
}
