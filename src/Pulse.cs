/*
 * Makes a light pulse at random intervals. A coroutine waits a random time between the two wait
 * limits, raises intensity at pulseInSpeed per second until it reaches maxIntensity, then lowers
 * it at pulseOutSpeed until it reaches minIntensity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pulse : MonoBehaviour
{
    [SerializeField] float minWaitTime = 1f;
    [SerializeField] float maxWaitTime = 10f;
    [SerializeField] float minIntensity = 1f;
    [SerializeField] float maxIntensity = 3f;
    [SerializeField] float pulseInSpeed = 1f;
    [SerializeField] float pulseOutSpeed = 0.5f;
    [SerializeField] Light light;
    void Start()
    {
        StartCoroutine(LightPulse());
    }

    IEnumerator LightPulse()
    {
        yield return new WaitForSeconds(Random.Range(minWaitTime, maxWaitTime));
        while(light.intensity < maxIntensity)
        {
            light.intensity += pulseInSpeed * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        while(light.intensity > minIntensity)
        {
            light.intensity -= pulseOutSpeed * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        // A new coroutine starts as this one ends, so the cycle repeats while the component runs.
        StartCoroutine(LightPulse());
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
