/*
 * Plays audio clips by name on this object's AudioSource, using a dictionary filled in the
 * inspector. Callers such as the footstep trigger pass a key, and names with no matching clip only
 * produce a log line.
 */
using System.Collections.Generic;
using UnityEngine;
using FullInspector;

public class SoundbankWarper : SetupableBehaviour
{
    [InspectorHeader("Audio Trigger Setup")]
    public Dictionary<string, AudioClip> namedAudioClips;
    public AudioSource source;

    public void PlayOneShot(string audioName)
    {
        AudioClip clip = null;

        // When the key is missing, TryGetValue sets clip to null, so the lookup falls through to
        // the log.
        namedAudioClips.TryGetValue(audioName, out clip);

        if(clip != null)
        {
            source.PlayOneShot(clip);
        }
        else
        {
            Debug.Log("Cannot find audio source in dictionary with name "+ audioName, this);
        }
    }

    protected override bool SetupComponent()
    {
        // Setup succeeds only when this object has an AudioSource.
        source = GetComponent<AudioSource>();

        return source != null;
    }
}
