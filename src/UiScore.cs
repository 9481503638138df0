/*
 * Shows the current score in this object's TMP text, refreshing on every CurrentScoreValueChanged.
 * Gamesound is the game's music source, which the pause and continue buttons pause and play.
 */
using TMPro;
using UnityEngine;
using Zenject;

public class UiScore : MonoBehaviour
{
    #region Injection

    private Score _score;

    [Inject]
    private void Construct(Score score)
    {
        _score = score;
    }
    #endregion
    public AudioSource Gamesound;
    private TMP_Text _scoreText;

    private void Awake()
    {
        _scoreText = GetComponent<TMP_Text>();
        UpdateText(_score.CurrentScore);
        _score.CurrentScoreValueChanged += UpdateText;
    }
    private void OnDestroy()
    {
        _score.CurrentScoreValueChanged -= UpdateText;
    }
    private void UpdateText(int currentScore)
    {
        _scoreText.text = $"{currentScore}";
    }
}
