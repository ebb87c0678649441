using UnityEngine;

public class enabledOnPlay : MonoBehaviour
{
    [SerializeField] SpriteRenderer enableObject;
    // Start is called before the first frame update
    void Start()
    {
        // Keeps the sprite hidden in the editor scene but visible once play starts.
        enableObject.enabled = true;
    }

}
