/*
 * When an object tagged player enters the trigger, the scene's DarknessFilter FadeIn coroutine
 * runs on this component.
 */
using UnityEngine;

public class TerminationStarter : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "player")
        {
            StartCoroutine(FindObjectOfType<DarknessFilter>().FadeIn());
        }
    }
}
