/*
 * Pushes objects tagged player with a constant force while they stay inside this trigger. The
 * force is scaled by deltaTime and applied through the collider's Rigidbody2D.
 */
using UnityEngine;

public class WindArea : MonoBehaviour
{
    [SerializeField] Vector2 windForce = new Vector2(-5.0f, 0.0f);
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag != "player")
        {
            return;
        }
        Debug.Log("Winding " + collision.name);
        // The player collider needs a Rigidbody2D on the same object for this call to find one.
        collision.GetComponent<Rigidbody2D>().AddForce(windForce * Time.deltaTime);

    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        Debug.Log(collision.name + " left " + name);
    }
}
