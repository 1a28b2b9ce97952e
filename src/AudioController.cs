using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One per scene. Plays the clips of audioClips by name, each on an AudioSource of its own, so a
/// sound can be faded or stopped by its name. Subgame appends its game's clips.
/// </summary>
public class AudioController : MonoBehaviour
{
    public List<AudioItem> audioClips = new List<AudioItem>();

    private Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();
    private Dictionary<string, Coroutine> fades = new Dictionary<string, Coroutine>();

    public void PlayUI(string name)
    {
        Play2D(name);
    }

    public void Play2D(string name, float volume = 1f, float initialPitch = 1f, bool loop = false)
    {
        AudioItem item = audioClips.Find(a => a.name == name);
        if (item == null)
        {
            Debug.LogWarning("No audio clip named " + name);
            return;
        }

        AudioSource source;
        if (!sources.TryGetValue(name, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            sources.Add(name, source);
        }

        // Playing a sound again stops its fade, which would otherwise pull the new play down.
        Coroutine fade;
        if (fades.TryGetValue(name, out fade))
        {
            StopCoroutine(fade);
        }
        source.clip = item.clip;
        source.volume = volume;
        source.pitch = initialPitch;
        source.loop = loop;
        source.Play();
    }

    public void FadeSound(string name, float targetVolume, float speed)
    {
        AudioSource source;
        if (sources.TryGetValue(name, out source))
        {
            fades[name] = StartCoroutine(Fade(source, targetVolume, speed));
        }
    }

    IEnumerator Fade(AudioSource source, float targetVolume, float speed)
    {
        while (source.volume != targetVolume)
        {
            source.volume = Mathf.MoveTowards(source.volume, targetVolume, Time.deltaTime * speed);
            yield return null;
        }
    }

    public void StopSound(string name)
    {
        AudioSource source;
        if (sources.TryGetValue(name, out source))
        {
            source.Stop();
        }
    }

    public void StopAllSounds()
    {
        foreach (AudioSource source in sources.Values)
        {
            source.Stop();
        }
    }
}
