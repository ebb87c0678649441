/*
 * Pulses a transform's scale without end. A coroutine grows all three axes by pulseOutSpeed per
 * second until x reaches maxScale, then shrinks them by pulseBackSpeed until x reaches minScale,
 * then starts itself again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScalePulser : MonoBehaviour
{
    [SerializeField] Transform pulserTransform;
    [SerializeField] float minScale = 1f;
    [SerializeField] float maxScale = 2f;
    [SerializeField] float pulseOutSpeed;
    [SerializeField] float pulseBackSpeed;
    void Start()
    {
        StartCoroutine(Pulse());
    }

    IEnumerator Pulse()
    {
        // Only x is tested, so the other axes keep their starting offsets from x while changing by
        // the same amounts.
        while (pulserTransform.localScale.x < maxScale)
        {
            pulserTransform.localScale += new Vector3(pulseOutSpeed, pulseOutSpeed, pulseOutSpeed) * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        while (pulserTransform.localScale.x > minScale)
        {
            pulserTransform.localScale -= new Vector3(pulseBackSpeed, pulseBackSpeed, pulseBackSpeed) * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        StartCoroutine(Pulse());
    }
}
