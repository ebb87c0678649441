using System.Collections;
using UnityEngine;

/// <summary>
/// A full-screen sprite that fades in to black, then ends the demo.
/// </summary>
public class DarknessFilter : MonoBehaviour
{
    [SerializeField] SpriteRenderer darkness;
    [SerializeField] float fadeTime = 2f;

    public IEnumerator FadeIn()
    {
        Color color = darkness.color;
        while (color.a < 1f)
        {
            color.a = Mathf.Min(color.a + Time.deltaTime / fadeTime, 1f);
            darkness.color = color;
            yield return new WaitForEndOfFrame();
        }
        FindObjectOfType<SceneLoader>().TerminateDemo();
    }
}
