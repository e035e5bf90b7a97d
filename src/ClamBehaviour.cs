/*
 * When a collider tagged Pearl enters its trigger, the clam plays its has-pearl animation and
 * snaps the pearl to its slot. The pearl's body is made kinematic and its motion zeroed so physics
 * no longer moves it.
 */
using UnityEngine;

public class ClamBehaviour : MonoBehaviour {

    public Animator animator;

    public Transform pearlTransform;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Pearl")
        {
            animator.SetTrigger("Has Pearl");
            Rigidbody2D pearlBody = collision.GetComponent<Rigidbody2D>();

            pearlBody.isKinematic = true;
            pearlBody.velocity = Vector2.zero;
            pearlBody.angularVelocity = 0;

            pearlBody.transform.position = pearlTransform.position;
        }
    }
}
