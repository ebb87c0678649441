using UnityEngine;

/// <summary>
/// The higher the player, the louder the sound, times the volume slider's multiplier.
/// </summary>
public class IncreaseVolumeWithHeight : MonoBehaviour
{
    [SerializeField] AudioSource audioSource;
    [SerializeField] Transform player;
    [SerializeField] float minHeight = 0f;
    [SerializeField] float maxHeight = 50f;
    public float volumeMultiplayer = 1f;

    void Update()
    {
        audioSource.volume = volumeMultiplayer * Mathf.InverseLerp(minHeight, maxHeight, player.position.y);
    }
}
