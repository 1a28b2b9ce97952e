/*
 * Serializable pairing of a name with an AudioClip for inspector editing.
 */
using UnityEngine;

[System.Serializable]
public class AudioItem
{
    public string name;
    public AudioClip clip;
}
