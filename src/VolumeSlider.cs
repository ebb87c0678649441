/*
 * Keeps a UI slider, the saved volume preference and the IncreaseVolumeWithHeight multiplier in
 * step. The stored value is loaded at start, and SetVolume pushes slider changes to both the
 * multiplier and the preference.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeSlider : MonoBehaviour
{
    [SerializeField] IncreaseVolumeWithHeight iVWH;
    Slider volumeSlider;
    void Start()
    {
        volumeSlider = GetComponent<Slider>();
        // GetFloat returns 0 when no volume has been saved yet.
        volumeSlider.value = PlayerPrefs.GetFloat("volume");
        iVWH.volumeMultiplayer = volumeSlider.value;
    }

    public void SetVolume()
    {
        iVWH.volumeMultiplayer = volumeSlider.value;
        PlayerPrefs.SetFloat("volume", volumeSlider.value);
    }
}
