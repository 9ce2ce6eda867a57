/*
 * Holds only a public fight-mode flag that other scripts can read.
 */
using UnityEngine;

public class AICharacterControl : MonoBehaviour {

    public bool activateFightMode;
}
