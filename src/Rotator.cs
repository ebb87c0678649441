/*
 * Spins this object about the world z axis without end. After waitTime seconds, the coroutine
 * turns it by rotateSpeed degrees per second, applied each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rotator : MonoBehaviour
{
    [SerializeField] float rotateDegrees;
    [SerializeField] float waitTime;
    [SerializeField] float rotateSpeed;
    void Start()
    {
        StartCoroutine(Rotate());
    }

    IEnumerator Rotate()
    {
        Debug.Log("Go agane!");
        Vector3 rotateTargert = new Vector3(0, 0, transform.eulerAngles.z + rotateDegrees);
        Debug.Log("Rotation targert = " + rotateTargert);
        yield return new WaitForSeconds(waitTime);
        // The loop has no exit, so rotation continues until the coroutine or object is stopped.
        while(true)
        {
            transform.Rotate(new Vector3(0, 0, rotateSpeed * Time.deltaTime), Space.World);
            yield return new WaitForEndOfFrame();
        }
    }
}
