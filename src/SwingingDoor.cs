/*
 * Swings a hinged door by changing its HingeJoint2D motor speed. OpenDoor applies openSpeed only
 * once until the door is closed again, while CloseDoor applies closeSpeed on every call.
 */
using UnityEngine;

public class SwingingDoor : MonoBehaviour
{
    HingeJoint2D hinge;
    [SerializeField] float openSpeed;
    [SerializeField] float closeSpeed;
    bool open = false;
    void Start()
    {
        hinge = GetComponent<HingeJoint2D>();
    }

    public void OpenDoor()
    {
        if(!open)
        {
            open = true;
            // JointMotor2D is a struct, so the copy must be edited and assigned back for the hinge
            // to change.
            JointMotor2D motor = hinge.motor;
            motor.motorSpeed = openSpeed;
            hinge.motor = motor;
            Debug.Log("Opening " + name);
            Debug.Log("Setting motor speed to " + hinge.motor.motorSpeed);
        }
    }

    public void CloseDoor()
    {
        open = false;
        JointMotor2D motor = hinge.motor;
        motor.motorSpeed = closeSpeed;
        hinge.motor = motor;
        Debug.Log("Close " + name);
        Debug.Log("Setting motor speed to " + hinge.motor.motorSpeed);
    }
}
