/*
 * Moves the hammer to a hit position, then restarts both its Animation clip and the hit Animator's
 * "NULL" state.
 */
using UnityEngine;

public class MoleHammer : MonoBehaviour
{
    public Animation ainHammer;
    public Animator hitAnimator;
    public void Play(Vector3 posi)
    {
        transform.localPosition = posi;
        ainHammer.gameObject.SetActive(true);
        ainHammer.Play();

     hitAnimator.gameObject.SetActive(true);
        hitAnimator.Play("NULL");
    }
}
