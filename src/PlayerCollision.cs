/*
 * Handles the player's trigger contacts. Touching an enemy head bounces the player upward and
 * makes that enemy run its Killed actions. Touching the body of an enemy that was not stomped hides
 * the player and ends the game through Score. The player object is shown again whenever the start
 * menu opens or Score raises GameStarted.
 */
using UnityEngine;
using Zenject;

public class PlayerCollision : MonoBehaviour
{
    #region Injection

    private Score _score;
    private StartMenuHandler _startMenuHandler;
    private Coin _coin;

    [Inject]
    void Construct(Score score, StartMenuHandler startMenuHandler, Coin coin)
    {
        _score = score;
        _startMenuHandler = startMenuHandler;
        _coin = coin;
    }
    #endregion

    private Rigidbody2D _rigidbody2D;

    private GameObject _enemyAlreadyDead;


    void Awake()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
        _startMenuHandler.StartMenuOpened += ShowPlayer;
        
    }

    void OnDestroy()
    {
        _startMenuHandler.StartMenuOpened -= ShowPlayer;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("EnemyHead"))
        {
            float JumpForce = 2.5f;
           
            _rigidbody2D.velocity = Vector2.up * JumpForce;
            // Goes from the head collider up to its parent and then searches that parent's
            // children, so the Enemy component may sit on a sibling of the head rather than on the
            // head itself.
            collision.gameObject.transform.parent.gameObject.GetComponentInChildren<Enemy>().Killed?.Invoke();
            _enemyAlreadyDead = collision.gameObject.transform.parent.gameObject;
            
        }
        if (collision.transform.tag == "Enemy" && collision.gameObject.transform.parent.gameObject != _enemyAlreadyDead)
        {
            HidePlayer();
            _score.OnGameOver();
        }
    }

    private void Start()
    {
        _score.GameStarted += ShowPlayer;
    }

    private void ShowPlayer()
    {
        gameObject.SetActive(true);
    }

    private void HidePlayer()
    {
        gameObject.SetActive(false);
    }

    
}
