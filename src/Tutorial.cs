/*
 * Keeps the current tutorial part in one static field.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

    public static int currentTutorialPart;
}
