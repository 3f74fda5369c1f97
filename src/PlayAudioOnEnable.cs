/*
 * Plays the AudioSource on this object whenever the component is enabled and stops it when
 * disabled. Start disables the component, so after startup it plays only when something re-enables
 * it.
 */
using UnityEngine;

public class PlayAudioOnEnable : MonoBehaviour {

    protected AudioSource source;

    protected void Start()
    {
        enabled = false;
    }
    protected void OnEnable()
    {
        // The source is fetched lazily because OnEnable and OnDisable can run before any other
        // setup on this component.
        if (source == null) {
            source = GetComponent<AudioSource>();
        }
        source.Play();
    }

    protected void OnDisable()
    {
        if (source == null)
        {
            source = GetComponent<AudioSource>();
        }
        source.Stop();
    }

}
