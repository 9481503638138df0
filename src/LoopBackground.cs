/*
 * Scrolls the background texture while a game runs and swaps its sprite on each HittedThousand,
 * cycling through ImageList. The offset advances by 0.1 per second after GameStarted and stops on
 * GameOver. Spawner and Music read the current index to pick variants that match the background.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class LoopBackground : MonoBehaviour
{
    public List<Sprite> ImageList;

    private int _currentBackgroundIndex = 0;

    private SpriteRenderer _background;

    #region Injection

    private Score _score;

    [Inject]
    private void Construct(Score score)
    {
        _score = score;
    }
    #endregion

    float _scrollSpeed;

    float _textureOffset;

    void Awake()
    {
        _background = GetComponent<SpriteRenderer>();
        _score.HittedThousand += OnHittedThousand;
        _score.GameOver += OnGameOver;
        _score.GameStarted += OnGameStart;

    }
    private void OnGameStart()
    {
        _scrollSpeed = 0.1f;
    }
    private void OnGameOver()
    {
        _scrollSpeed = 0f;
    }
    void Update()
    {
        _textureOffset += _scrollSpeed * Time.deltaTime;
        // Subtracting one keeps the offset within a single unit; for example, 1.03 becomes 0.03.
        if (_textureOffset > 1)
        {
            _textureOffset--;
        }

        _background.material.mainTextureOffset = new Vector2(_textureOffset, 0f);
    }
    private void ChangeBackground()
    {
        _background.sprite = ImageList[_currentBackgroundIndex];
    }
    private void OnHittedThousand()
    {
        _currentBackgroundIndex++;
        // Wraps to zero after the last image; with four images the index runs 0, 1, 2, 3, 0.
        if (_currentBackgroundIndex == ImageList.Count)
        {
            _currentBackgroundIndex = 0;
        }
        ChangeBackgroundThroughFadeIn();
    }

    private void ChangeBackgroundThroughFadeIn()
    {
        // Starts a darkening coroutine and a brightening coroutine in the same call with the
        // sprite swapped in between; both then write the renderer color each frame.
        StartCoroutine(FadeImage(true, _background));
        ChangeBackground();
        
        StartCoroutine(FadeImage(false, _background));
    }

    private IEnumerator FadeImage(bool doFadeIn, SpriteRenderer spriteRenderer)
    {
        float fadeSpeed = 1f;
        if (doFadeIn)
        {
            for(float rgb = 1f; rgb >= 0; rgb -= Time.deltaTime * fadeSpeed)
            {
                spriteRenderer.color = new Color(rgb, rgb, rgb);
                yield return null;
            }
        }
        else
        {
            for(float rgb = 0f; rgb <= 1; rgb += Time.deltaTime * fadeSpeed)
            {
                spriteRenderer.color = new Color(rgb, rgb, rgb);
                yield return null;
            }
        }
    }

    public int GetIndexOfCurrentBackground()
    {
        return _currentBackgroundIndex;
    }
}
