/*
 * Lets other code kill an enemy by invoking Killed, which sets the Die animator trigger;
 * KillYourselfNOW destroys the enemy's parent object.
 */
using System;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    private Animator _animator;
    public Action Killed;
    private void Awake()
    {
        _animator = GetComponent<Animator>();
        Killed += OnKilled;
    }
    void OnDestroy()
    {
        Killed -= OnKilled;
    }
    private void OnKilled()
    {
        _animator.SetTrigger("Die"); 
    }
    public void KillYourselfNOW()
    {
        Destroy(gameObject.transform.parent.gameObject);
    }
}
