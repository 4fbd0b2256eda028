/*
 * Global sound on/off toggle. Awake reads the saved state from PlayerPrefs (on by default). Each
 * click flips it, saves it as 1 or 0 and reapplies it by setting AudioListener.volume and swapping
 * the button sprites.
 */
using UnityEngine;

public class SoundVolumeController : MonoBehaviour
{
    public bool isOn = true;

    [Header("UI")]
    public UI2DSprite spr;
    public UIButton btn;

    [Header("Sprites")]
    public Sprite spriteOn;
    public Sprite spriteOff;

    void Awake()
    {
        isOn = PlayerPrefs.GetInt("SoundVolumeController_isOn", 1) == 1;

        Apply();
    }

    void Apply()
    {
        AudioListener.volume = !isOn ? 0f : 1f;
        spr.sprite2D = !isOn ? spriteOff : spriteOn;
        btn.normalSprite2D = !isOn ? spriteOff : spriteOn;
    }

    void OnClick()
    {
        isOn = !isOn;
        PlayerPrefs.SetInt("SoundVolumeController_isOn", !isOn ? 0 : 1);

        Apply();
    }
    public void PublicOnClick()
    {
        OnClick();
    }
}
