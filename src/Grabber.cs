using UnityEngine;

/// <summary>
/// One hand: its trigger finds blocks, and while the player is flying a block it meets is
/// grabbed. The trigger's radius follows grabRadius.
/// </summary>
public class Grabber : MonoBehaviour
{
    [SerializeField] Launcher launcher;
    [SerializeField] GameObject realHand;
    [SerializeField] CircleCollider2D grabTrigger;
    public bool grabbing;
    public bool collidingWithWall;
    public Rigidbody2D collidingWall;
    public HingeJoint2D grabJoint;
    public FixedJoint2D grabFixedJoint;
    public float grabRadius;
    public float originalGrabRadius;

    void Start()
    {
        originalGrabRadius = grabRadius;
    }

    void Update()
    {
        grabTrigger.radius = grabRadius;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "block")
        {
            collidingWithWall = true;
            collidingWall = collision.GetComponent<Rigidbody2D>();
            if (launcher.launching && !grabbing)
            {
                launcher.Grab(realHand, collidingWall);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "block")
        {
            collidingWithWall = false;
        }
    }
}
