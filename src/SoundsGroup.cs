/*
 * Plays one randomly chosen clip on the first idle AudioSource in the list. When every source is
 * busy the request is dropped, so the number of sources caps overlapping sounds.
 */
using UnityEngine;

public class SoundsGroup : MonoBehaviour
{
    [SerializeField]
    private AudioClip[] _soundClips;

    [SerializeField]
    private AudioSource[] _audioSource;

    public void PlayRandomSound()
    {
        int index = Random.Range(0, _soundClips.Length);

        for (int i = 0; i < _audioSource.Length; i++)
        {
            if (!_audioSource[i].isPlaying)
            {
                _audioSource[i].clip = _soundClips[index];
                _audioSource[i].Play();
                break;
            }
        }
    }
}
