/*
 * Plays a new track on each HittedThousand, choosing it from the clip list by the background index
 * so that the music follows the background and replaces whatever clip was playing.
 */
using System.Collections.Generic;

using UnityEngine;
using Zenject;

public class Music : MonoBehaviour
{
    [SerializeField] private List<AudioClip> _musicClipList;
    [SerializeField] private AudioSource _audioSource;
    
    #region Injection 
    LoopBackground _background;

    private Score _score;

    [Inject]
    private void Construct(LoopBackground background, Score score)
    {
        _background = background;
        _score = score;
    }
    #endregion

    private void Awake()
    {
        _score.HittedThousand += OnHittedThousand;
    }
    void OnDestroy()
    {
        _score.HittedThousand -= OnHittedThousand;
    }
    private void ChangeMusic()
    {

        // Example: background index 5 with two clips gives 5 % 2 = 1, which plays the second clip.
        int Index = _background.GetIndexOfCurrentBackground() % _musicClipList.Count;

        _audioSource.clip = _musicClipList[Index];
        _audioSource.Play();
    
    }

    private void OnHittedThousand()
    {
        ChangeMusic();
    }

}
