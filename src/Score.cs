/*
 * Adds one point per second while IsPlaying is set, using a coroutine from Start that loops
 * forever. Each change raises CurrentScoreValueChanged, and every nonzero multiple of ten raises
 * HittedThousand, which drives the background, music and difficulty changes. StartGame and
 * OnGameOver flip IsPlaying and raise the start and end actions; game over offers the score as a
 * new best.
 */
using System;
using System.Collections;

using UnityEngine;

public class Score : MonoBehaviour
{
    public Action GameStarted;
    public Action GameOver;

    public event Action<int> CurrentScoreValueChanged;
    public event Action HittedThousand;

    private int _currentScore;
    private int _maxScore;

    public bool IsPlaying;

    private Spawner _spawner;

    public int CurrentScore
    {
        get
        {
            return _currentScore;
        }
        private set
        {
            _currentScore = value;
            CurrentScoreValueChanged?.Invoke(CurrentScore);

            // Example: reaching 10, 20 or 30 fires the event, while the reset to 0 in StartGame
            // does not.
            if (value != 0 && value % 10 == 0)
            {
                HittedThousand?.Invoke();
            }
        }
    }

    public int MaxScore
    {
        get
        {
            return _maxScore;
        }
        set
        {

            if (value > _maxScore)
            {
                _maxScore = value;
                Saver.SaveMaxScore(value);
            }
        }
    }

    void Awake()
    {
        IsPlaying = false;
        CurrentScore = 1;
    }

    IEnumerator Start()
    {
        while (true)
        {
            if (IsPlaying)
            {
                IncrementScore();
            }

            yield return new WaitForSeconds(1f);
        }
    }

    void IncrementScore()
    {
        CurrentScore++;
    }

    public void StartGame()
    {
        GameStarted.Invoke();
        IsPlaying = true;
        CurrentScore = 0;
    }

    public void OnGameOver()
    {
        MaxScore = CurrentScore;
        IsPlaying = false;

        GameOver?.Invoke();
    }
}
