/*
 * When clicked or when its hotkey is pressed, sets the named exposed mixer parameter to the fixed
 * value.
 */
using UnityEngine;
using UnityEngine.Audio;

public class UIButtonSetMixerParameter : UIButtonBehaviour {

    public AudioMixer mixer;
    public string parameter;
    public float value;

    public override void OnClick()
    {
        mixer.SetFloat(parameter, value);
    }
    
}
