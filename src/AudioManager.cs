/*
 * Plays its shoot, hit and death clips as one-shots on audioSource, which must be assigned before
 * any call.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

    public AudioSource audioSource;
    public AudioClip shootClip, enemyHittingClip, enemyDeathClip;

    public void ShootSound() {
        audioSource.PlayOneShot(shootClip);
    }

    public void EnemyHittingSound() {
        audioSource.PlayOneShot(enemyHittingClip);
    }

    public void EnemyDeathSound() {
        audioSource.PlayOneShot(enemyDeathClip);
    }
}
