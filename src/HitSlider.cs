using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The aiming UI: the slider's value is the power and runs back and forth, Horizontal turns the
/// direction from straight up, and Fire1 launches.
/// </summary>
public class HitSlider : MonoBehaviour
{
    [SerializeField] Launcher launcher;
    [SerializeField] Slider slider;
    [SerializeField] float sliderSpeed = 1f;
    [SerializeField] float turnSpeed = 90f;
    public bool aiming;
    float aimTime;
    float direction;

    public void StartAiming()
    {
        aiming = true;
        aimTime = 0f;
        direction = 90f;
        slider.value = 0f;
    }

    void Update()
    {
        if (aiming)
        {
            aimTime += Time.deltaTime;
            slider.value = Mathf.PingPong(aimTime * sliderSpeed, 1f);
            direction -= Input.GetAxis("Horizontal") * turnSpeed * Time.deltaTime;
            if (Input.GetButtonDown("Fire1"))
            {
                aiming = false;
                launcher.launching = true;
                launcher.Launch(slider.value, direction);
            }
        }
    }
}
