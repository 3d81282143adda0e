using UnityEngine;

/// <summary>
/// Wanders the ground: idles 1-3 seconds, walks to a random spot, and stands still while attacking
/// or being dragged.
/// </summary>
public class Movement : MonoBehaviour
{
    public enum MovementState { Idle, Walk, Attack }

    Animator anim;
    SpawnManager sm;

    public bool isDragged;

    MovementState state;
    float stateTime;
    float idleTime;
    float speed;
    Vector3 target;

    /// <summary>
    /// The attack pose ends this long after the last SetMovementState(Attack) call; with Attack's
    /// 0.3 s wind-up, even the fastest attacker (1.3 shots a second) walks between shots.
    /// </summary>
    float attackHold = 0.2f;
    float attackTime = float.MinValue;

    void Awake()
    {
        anim = GetComponentInChildren<Animator>();
        sm = GameObject.Find("Managers").GetComponent<SpawnManager>();
    }

    public void Setup(float _speed)
    {
        speed = _speed;
        SetMovementState(MovementState.Idle);
    }

    public void SetMovementState(MovementState _state)
    {
        // The attack pose interrupts the idle wait or the walk without restarting it.
        if (_state == MovementState.Attack)
        {
            attackTime = Time.time;
            anim.SetInteger("State", (int)_state);
            return;
        }

        // Each idle period gets its own random wait.
        if (_state == MovementState.Idle)
            idleTime = Random.Range(1f, 3f);

        state = _state;
        stateTime = Time.time;

        anim.SetInteger("State", (int)_state);
    }

    void Update()
    {
        if (isDragged || Time.time - attackTime < attackHold)
            return;

        anim.SetInteger("State", (int)state);
        switch (state)
        {
            case MovementState.Idle:
                if (Time.time - stateTime >= idleTime)
                {
                    // A walk target anywhere a coin or crate could appear.
                    target = sm.GetSpawnPosition();
                    SetMovementState(MovementState.Walk);
                }
                break;

            case MovementState.Walk:
                transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
                if (Vector3.Distance(transform.position, target) < 0.01f)
                    SetMovementState(MovementState.Idle);
                break;
        }
    }
}
