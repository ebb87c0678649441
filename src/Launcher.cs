/*
 * Drives a 2D climbing body. Each frame it steers the body's spin or grabbed rotation, detects
 * when the body has stopped or both hands hold, and then hands control to the aiming slider, which
 * answers through Launch. Grab pins a Grabber's grabJoint to a wall rigidbody at the hand's
 * contact point. Once both Grabbers report grabbing, Latch freezes the bodies and moves each hand
 * onto its grabFixedJoint. FullUngrab, Ungrab and breakGrab undo this, and the launching,
 * grabbing, walking and latching flags decide which branch each frame takes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Launcher : MonoBehaviour
{
    [SerializeField] private GameObject player;
    [SerializeField] private GameStatus gameStatus;
    [SerializeField] private HitSlider hitSlider;
    /// <summary>
    /// Scales the slider power passed to Launch into launch speed, in world units per second per
    /// unit of power.
    /// </summary>
    [SerializeField] private float powerMultiplier = 10f;
    /// <summary>
    /// Torque per second applied while spinning in the air, before the deltaTime scaling in Rotate.
    /// </summary>
    [SerializeField] private float torqueMultipler = 10f;
    /// <summary>
    /// Each Grabber is paired with a realHand object: the Grabber's joints and flags are changed,
    /// while the realHand's position is what anchors and break distances are measured from.
    /// </summary>
    [SerializeField] private Grabber hand;
    [SerializeField] private GameObject realHand;
    [SerializeField] private Grabber hand1;
    [SerializeField] private GameObject realHand1;

    [SerializeField] private float walkingSpeed = 1f;
    public bool launching;
    public bool grabbing;
    public bool walking;
    public bool latching;
    /// <summary>
    /// startHeight is taken at the end of each Launch and compared against at the next one; it is 0
    /// before the first launch.
    /// </summary>
    float startHeight;
    float endHeight;

    /// <summary>
    /// Set by Grab to the most recent grabbing hand; Rotate pivots the body around it.
    /// </summary>
    Grabber grabHand;
    [SerializeField] HingeJoint2D leftArmJoint;
    [SerializeField] HingeJoint2D rightArmJoint;
    /// <summary>
    /// Replaces each hand's grabRadius while latched; FullUngrab and Ungrab restore
    /// originalGrabRadius.
    /// </summary>
    [SerializeField] float latchedGrabRadius;


    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Order matters within a frame: Rotate may call Grab and zero the velocity, CheckForGround
        // then sees the body at rest, Latch converts a two-hand grab, and breakGrab runs last, so
        // it can release a hand grabbed this same frame.
        Rotate();
        CheckForGround();
        CheckUngrab();
        Latch();
        breakGrab();
    }

    /// <summary>
    /// pos needs at least three elements; only the z rotation is set, so any x or y tilt is
    /// cleared.
    /// </summary>
    public void SetPlayerPos(float[] pos, float rot)
    {
        transform.position = new Vector3(pos[0], pos[1], pos[2]);
        transform.eulerAngles = new Vector3(0, 0, rot);
    }

    void Latch()
    {
        // The latching flag makes this conversion run once per two-hand grab, until FullUngrab or
        // Ungrab clears it.
        if (hand.grabbing && hand1.grabbing && !latching)
        {
            latching = true;

            // Freezing the body and both hands leaves the fixed joints holding them still against
            // the walls.
            gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
            hand.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
            hand1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;

            hand.grabRadius = latchedGrabRadius;
            Vector2 diff;
            float radius;
            float angleToAnchor;
            // The anchor is the hand's world offset from the wall, rotated into the wall's local
            // frame by subtracting the wall's z angle. Example: hand at (2,1), wall at (1,1)
            // turned 90°, gives diff (1,0), radius 1, angle 0, and anchor (cos -90°, sin -90°) =
            // (0,-1), which maps back to world offset (1,0). Wall scale is not taken into account.
            Rigidbody2D grabbedRB = hand.collidingWall;
            hand.grabFixedJoint.connectedBody = grabbedRB;
            diff = new Vector2(realHand.transform.position.x - grabbedRB.GetComponent<Transform>().position.x, realHand.transform.position.y - grabbedRB.GetComponent<Transform>().position.y);
            radius = Vector2.Distance(Vector2.zero, diff);
            angleToAnchor = Mathf.Atan2(realHand.transform.position.y
            - grabbedRB.GetComponent<Transform>().position.y, realHand.transform.position.x
            - grabbedRB.GetComponent<Transform>().position.x);
            hand.grabFixedJoint.connectedAnchor = new Vector2(radius * Mathf.Cos(angleToAnchor - grabbedRB.transform.eulerAngles.z * Mathf.Deg2Rad), radius * Mathf.Sin(angleToAnchor - grabbedRB.transform.eulerAngles.z * Mathf.Deg2Rad));
            hand.grabFixedJoint.enabled = true;

            // Same anchor conversion for the second hand, against its own wall.
            hand1.grabRadius = latchedGrabRadius;
            grabbedRB = hand1.collidingWall;
            hand1.grabFixedJoint.connectedBody = grabbedRB;
            diff = new Vector2(realHand1.transform.position.x - grabbedRB.GetComponent<Transform>().position.x, realHand1.transform.position.y - grabbedRB.GetComponent<Transform>().position.y);
            radius = Vector2.Distance(Vector2.zero, diff);
            angleToAnchor = Mathf.Atan2(realHand1.transform.position.y
            - grabbedRB.GetComponent<Transform>().position.y, realHand1.transform.position.x
            - grabbedRB.GetComponent<Transform>().position.x);
            hand1.grabFixedJoint.connectedAnchor = new Vector2(radius * Mathf.Cos(angleToAnchor - grabbedRB.transform.eulerAngles.z * Mathf.Deg2Rad), radius * Mathf.Sin(angleToAnchor - grabbedRB.transform.eulerAngles.z * Mathf.Deg2Rad));
            hand1.grabFixedJoint.enabled = true;

            // Both grabJoints are cleared so that only the fixed joints bind the hands.
            hand.grabJoint.enabled = false;
            hand.grabJoint.connectedBody = null;
            hand.grabJoint.connectedAnchor = Vector2.zero;
            hand1.grabJoint.enabled = false;
            hand1.grabJoint.connectedBody = null;
            hand1.grabJoint.connectedAnchor = Vector2.zero;
            // grabbedRB now holds the second hand's wall, so the player follows that wall's
            // movement.
            player.transform.parent = grabbedRB.transform;
        }
    }

    void CheckUngrab()
    {
        if(Input.GetButtonDown("Ungrab"))
        {
            FullUngrab();
        }
    }

    /// <summary>
    /// MoveTowards heads for a point 10 units to the side, but each step is capped at walkingSpeed
    /// * deltaTime, so the target only sets direction. Movement happens only while walking, not
    /// launching and not grabbing.
    /// </summary>
    void Walk()
    {
        if (walking && !launching && !grabbing)
        {
            if (Input.GetAxis("Horizontal") > 0)
            {
                transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x + 10, transform.position.y), walkingSpeed * Time.deltaTime);
            }
            else if (Input.GetAxis("Horizontal") < 0)
            {
                transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x - 10, transform.position.y), walkingSpeed * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// h may be the hand object or a child of it, because GetComponentInParent searches upward for
    /// the Grabber. If that Grabber is already grabbing, its joint is left alone, but the flags and
    /// grabHand are still set.
    /// </summary>
    public void Grab(GameObject h, Rigidbody2D wall)
    {
        Grabber grabbingHand = h.GetComponentInParent<Grabber>();
        if(!grabbingHand.grabbing)
        {
            grabbingHand.grabJoint.connectedBody = wall;
            // Same world-to-wall-local anchor conversion as in Latch, applied to the grabJoint.
            Vector2 diff = new Vector2(h.transform.position.x - wall.GetComponent<Transform>().position.x, h.transform.position.y - wall.GetComponent<Transform>().position.y);
            Debug.Log(h.transform.position.y + " - " + wall.GetComponent<Transform>().position.y);
            float radius = Vector2.Distance(Vector2.zero, diff);
            Debug.Log("Radius = " + radius);
            float angleToAnchor = Mathf.Atan2(h.transform.position.y - wall.GetComponent<Transform>().position.y, h.transform.position.x - wall.GetComponent<Transform>().position.x);
            Debug.Log("Angle = " + (angleToAnchor * Mathf.Rad2Deg));
            Debug.Log("Block angle = " + wall.transform.eulerAngles.z);
            grabbingHand.grabJoint.connectedAnchor = new Vector2(radius * Mathf.Cos(angleToAnchor - wall.transform.eulerAngles.z * Mathf.Deg2Rad), radius * Mathf.Sin(angleToAnchor - wall.transform.eulerAngles.z * Mathf.Deg2Rad));
            grabbingHand.grabJoint.enabled = true;
            Debug.Log("Setting connect anchor to " + grabbingHand.grabJoint.connectedAnchor);
        }
        // Reassigned even when the hand already held, so Rotate pivots around the hand named in
        // the latest call.
        grabHand = h.GetComponentInParent<Grabber>();
        grabbing = true;
        grabHand.grabbing = true;
        Debug.Log(h.name + " is grabbing");
    }

    /// <summary>
    /// Resets every Grabber found in the scene, not only the two hands: it disables and clears both
    /// joints, drops grabbing and restores grabRadius, then clears the launcher flags and unparents
    /// the player.
    /// </summary>
    void FullUngrab()
    {
        gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        hand.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        hand1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;

        Grabber[] grabObjects = FindObjectsOfType<Grabber>();

        foreach(Grabber g in grabObjects)
        {
            g.grabJoint.enabled = false;
            g.grabJoint.connectedBody = null;
            g.grabJoint.connectedAnchor = Vector2.zero;
            g.grabFixedJoint.enabled = false;
            g.grabFixedJoint.connectedBody = null;
            g.grabFixedJoint.connectedAnchor = Vector2.zero;
            g.grabbing = false;
            g.grabRadius = g.originalGrabRadius;
        }
        grabbing = false;
        latching = false;
        player.transform.parent = null;
        Debug.Log("UYngrabbing" + gameObject.name);
    }

    /// <summary>
    /// Releases only the given hand's joints, but clears all three rigidbody constraints and the
    /// launcher-wide grabbing and latching flags. Any joint on the other hand stays enabled.
    /// </summary>
    public void Ungrab(Grabber h)
    {
        gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        hand.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        hand1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;

        h.grabJoint.enabled = false;
        h.grabJoint.connectedBody = null;
        h.grabJoint.connectedAnchor = Vector2.zero;
        h.grabFixedJoint.enabled = false;
        h.grabFixedJoint.connectedBody = null;
        h.grabFixedJoint.connectedAnchor = Vector2.zero;
        h.grabbing = false;
        h.grabRadius = h.originalGrabRadius;

        grabbing = false;
        latching = false;
    }

    /// <summary>
    /// After three seconds, fully releases unless both hands are grabbing.
    /// </summary>
    IEnumerator GrabTimer()
    {
        yield return new WaitForSeconds(3);
        if(!hand.grabbing || !hand1.grabbing)
        {
            FullUngrab();
        }
    }

    /// <summary>
    /// In the air and not grabbing, horizontal input adds torque. While grabbing with at least one
    /// hand off a wall, input turns the body one degree per frame around grabHand. When both hands
    /// touch walls but not both grab, it grabs with both.
    /// </summary>
    void Rotate()
    {
        if (launching && !grabbing)
        {
            if (Input.GetAxis("Horizontal") > 0)
            {
                // angularVelocity is in degrees per second, so torque is only added while the spin
                // is below one full turn per second in that direction.
                if (GetComponent<Rigidbody2D>().angularVelocity > -360f)
                {
                    GetComponent<Rigidbody2D>().AddTorque(-torqueMultipler * Time.deltaTime);
                }
            }
            else if (Input.GetAxis("Horizontal") < 0)
            {
                if (GetComponent<Rigidbody2D>().angularVelocity < 360f)
                {
                    GetComponent<Rigidbody2D>().AddTorque(torqueMultipler * Time.deltaTime);
                }
            }
        }
        else
        {
            if (launching && grabbing)
            {
                if (!hand.collidingWithWall || !hand1.collidingWithWall)
                {
                    if (Input.GetAxis("Horizontal") > 0)
                    {
                        transform.RotateAround(grabHand.transform.position, Vector3.forward, 1);
                    }
                    else if (Input.GetAxis("Horizontal") < 0)
                    {
                        transform.RotateAround(grabHand.transform.position, Vector3.forward, -1);
                    }
                }
            }
            if (hand.collidingWithWall && hand1.collidingWithWall)
            {
                if (!hand.grabbing || !hand1.grabbing)
                {
                    Debug.Log("Trying secondary grab");
                    Grab(realHand, hand.collidingWall.GetComponent<Rigidbody2D>());
                    Grab(realHand1, hand1.collidingWall.GetComponent<Rigidbody2D>());
                    // Stopping the body lets CheckForGround, called right after in Update, treat
                    // it as at rest and start aiming in this same frame.
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                }
            }
        }
    }

    void CheckForGround()
    {
        // Vector2 == allows a tiny tolerance, so this branch fires when the body is essentially at
        // rest.
        if (GetComponent<Rigidbody2D>().velocity == Vector2.zero)
        {
            launching = false;
            walking = true;
            // Called every frame while resting; StartLaunch's aiming check keeps the slider from
            // being restarted.
            StartLaunch();
        }
        else if(hand.grabbing && hand1.grabbing)
        {
            walking = false;
            launching = false;
            StartLaunch();
        }
    }

    void StartLaunch()
    {
        if (!hitSlider.aiming)
        {
            Debug.Log("Starting launch");
            // The position is handed to gameStatus before aiming begins.
            gameStatus.SetPlayerPos(transform);
            hitSlider.gameObject.SetActive(true);
            hitSlider.StartAiming();
        }
    }

    /// <summary>
    /// direction is in degrees from the +x axis. Example: power 1, powerMultiplier 10, direction 90
    /// gives velocity (0,10). A fall is counted when the body is more than 0.5 below the height of
    /// the previous launch: start 4 and now 3.2 gives 3.2 &lt; 3.5, so AddFall runs.
    /// </summary>
    public void Launch(float power, float direction)
    {
        float fallThreshold = 0.5f;
        gameStatus.AddJump();
        Debug.Log("The player jumped");
        endHeight = transform.position.y;
        if(endHeight < startHeight - fallThreshold)
        {
            gameStatus.AddFall();
            Debug.Log("The player fell last jump");
        }
        GetComponent<Rigidbody2D>().velocity = power * powerMultiplier * new Vector2(Mathf.Cos(direction * Mathf.Deg2Rad), Mathf.Sin(direction * Mathf.Deg2Rad));
        hitSlider.gameObject.SetActive(false);
        // Release comes after the velocity is set and the slider is hidden; startHeight is then
        // recorded at the launch point.
        FullUngrab();
        startHeight = transform.position.y;
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        // While touching a block, the player is parented to it so it rides along with the block's
        // movement.
        if (collision.gameObject.tag == "block")
        {
            player.transform.parent = collision.transform;
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        // Any contact ending clears the parent, even if another block is still touching.
        player.transform.parent = null;
    }

    /// <summary>
    /// grabbing is checked once, so both hands are tested in the same call even after the first
    /// Ungrab clears the flag. A hand more than 1.5 units from the body is released on its own.
    /// </summary>
    void breakGrab()
    {
        float breakThreshold = 1.5f;
        if (grabbing)
        {
            if(Vector2.Distance(transform.position, realHand.transform.position) > breakThreshold)
            {
                Ungrab(hand);
                Debug.Log("hand is to far and will break. Distance = " + Vector2.Distance(transform.position, realHand.transform.position));
            }
            if (Vector2.Distance(transform.position, realHand1.transform.position) > breakThreshold)
            {
                Ungrab(hand1);
                Debug.Log("hand1 is to far and will break. Distance = " + Vector2.Distance(transform.position, realHand1.transform.position));
            }
        }
    }
}
