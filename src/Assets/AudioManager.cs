/*
 * Plays a clip at a world position by spawning a copy of a prefab that carries an AudioSource. A
 * coroutine then destroys that copy once the source stops playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour {

    public GameObject audioPrefab;

	public void Play(AudioClip clip, Vector3 position, float pitch = 1.0f)
    {
        GameObject sourceObject = Instantiate(audioPrefab, position, Quaternion.identity);
        AudioSource source = sourceObject.GetComponent<AudioSource>();
        source.clip = clip;
        source.pitch = pitch;
        source.Play();
        StartCoroutine(CheckDeleted(source));
    }

    private IEnumerator CheckDeleted(AudioSource source)
    {
        // Checked once per frame, so the spawned object outlives playback by at most a frame.
        while(source.isPlaying)
        {
            yield return null;
        }
        Destroy(source.gameObject);
    }
}
