/*
 * Sets the animator's playerNear flag while any collider is inside this trigger. The flag is
 * cleared at start and on exit.
 */
using UnityEngine;

public class Popper : MonoBehaviour
{
    [SerializeField] private Animator animator;
    void Start()
    {
        animator.SetBool("playerNear", false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        animator.SetBool("playerNear", true);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        animator.SetBool("playerNear", false);
    }
}
