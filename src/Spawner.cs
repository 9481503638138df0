/*
 * Spawns obstacles at this object's position while Score reports play. It picks a random prefab
 * type and, for slimes and projectiles, a variant chosen by the current background index. Each
 * spawn goes under a shared parent and is pushed left at the current enemy speed. Every
 * HittedThousand event can raise speed and shorten the interval by a factor of 1.4, within the
 * configured limits. Both game start and game over clear the parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class Spawner : MonoBehaviour
{
    #region InjectionBlock
    
    private Score _score;
    private LoopBackground _loopBackground;

    [Inject]
    private void Construct(Score score, LoopBackground loopBackground)
    {
        _score = score;
        _loopBackground = loopBackground;
    }
    #endregion

    [Header("Prefab Lists")]
    [SerializeField] private List<GameObject> _obstaclesPrefabs;
    [SerializeField] private List<GameObject> _slimePrefabs;
    [SerializeField] private List<GameObject> _projectilePrefabs;

    [Header("Debug")]
    [SerializeField] private Transform _obstacleParent;
    [SerializeField] private float _obstacleSpawnLimit;

    [SerializeField] private float _obstacleSpawnTimer = 2f;

    [Header("Enemy Characteristics")]
    [SerializeField] private float _enemySpeed = 2f;
    [Space]
    [SerializeField, Tooltip("Будут ли следующие объекты набирать скорость с каждой тысячой")] private bool _doGainingSpeed;
    [SerializeField] private bool _doSpawnTimerLimitDecrease;
    [SerializeField] private float _enemySpeedLimit;

    private float TimeUntilObstacleSpawn;
    void Awake()
    {
        _score.HittedThousand += OnHittedThousand;
        _score.GameOver += Clear;
        _score.GameStarted += Clear;
    }
    private void OnHittedThousand()
    {
        if (_doGainingSpeed == true)
        {
            _enemySpeed *= 1.4f;
        }
        if (_doSpawnTimerLimitDecrease == true)
        {
            _obstacleSpawnTimer /= 1.4f;
        }
        // Example: a speed of 2 becomes 2.8 and then 3.92, but with a limit of 3 the clamp holds
        // it at 3. An interval of 2 becomes about 1.43 and is raised back to the floor if it drops
        // below it.
        _enemySpeed = Mathf.Clamp(_enemySpeed, 0f, _enemySpeedLimit);
        if (_obstacleSpawnTimer < _obstacleSpawnLimit)
        {
            _obstacleSpawnTimer = _obstacleSpawnLimit;
        }
    }
    private void OnValidate()
    {
        // Keeps each limit on the near side of its starting value, so the clamps in
        // OnHittedThousand cannot lower the speed or lengthen the interval.
        if(_enemySpeedLimit <= _enemySpeed)
        {
            _enemySpeedLimit = _enemySpeed;
        }
        if (_obstacleSpawnLimit >= _obstacleSpawnTimer)
        {
            _obstacleSpawnLimit = _obstacleSpawnTimer;
        }
    }
    void OnDestroy()
    {
        _score.HittedThousand -= OnHittedThousand;
        _score.GameOver -= Clear;
        _score.GameStarted -= Clear;
    }

    void Update()
    {
        if (_score.IsPlaying == true)
        {
            SpawnLoop();
        }
    }

    void SpawnLoop()
    {
        // Any time beyond the interval is discarded on reset, so spawns drift slightly later than
        // exact multiples of the interval.
        TimeUntilObstacleSpawn += Time.deltaTime;

        if (TimeUntilObstacleSpawn >= _obstacleSpawnTimer)
        {
            Spawn();
            TimeUntilObstacleSpawn = 0f;
        }
    }
    
    private void Clear()
    {
        foreach(Transform child in _obstacleParent)
        {
            Destroy(child.gameObject);
        }
    }

    private void Spawn()
    {
        GameObject ObstaclePrefab = _obstaclesPrefabs[UnityEngine.Random.Range(0, _obstaclesPrefabs.Count)];
        

        Vector3 point = transform.position;

        GameObject spawnedObstacle;
        
        if (ObstaclePrefab.name.Contains("Slime"))
        {
            // Example: with background index 4 and three slime prefabs, 4 % 3 = 1 picks the second
            // slime, so variants cycle along with backgrounds.
            int Index = _loopBackground.GetIndexOfCurrentBackground() % _slimePrefabs.Count;
            spawnedObstacle = Instantiate(_slimePrefabs[Index], point, Quaternion.identity);
        }
        else if (ObstaclePrefab.name.Contains("Projectile"))
        {
            int Index = _loopBackground.GetIndexOfCurrentBackground() % _projectilePrefabs.Count;
            spawnedObstacle = Instantiate(_projectilePrefabs[Index], point, Quaternion.identity);
            // Clones are named after their prefab, so this matches prefabs whose names contain
            // Rock.
            if (spawnedObstacle.name.Contains("Rock"))
            {
                StartCoroutine(CoroutineAnimation(spawnedObstacle));
            }
        }
        else
        {
            spawnedObstacle = Instantiate(ObstaclePrefab, point, Quaternion.identity);
        }
        spawnedObstacle.transform.parent = _obstacleParent;
        spawnedObstacle.GetComponent<Rigidbody2D>().velocity = UnityEngine.Vector2.left * _enemySpeed;
        
    }

    private IEnumerator CoroutineAnimation(GameObject spawnedObstacle)
    {
        while (spawnedObstacle != null && spawnedObstacle.name.Contains("Rock"))
        {
            Debug.Log("Я кручусь");
            spawnedObstacle.transform.Rotate(0, 0, 50);
            
            yield return new WaitForSeconds(0.1f);
        }
    }
}
