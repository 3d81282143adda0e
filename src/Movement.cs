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
    /// Attack ends this long after the last SetMovementState(Attack) call.
    /// </summary>
    float attackHold = 0.5f;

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
        // Each idle period gets its own random wait.
        if (_state == MovementState.Idle)
            idleTime = Random.Range(1f, 3f);

        state = _state;
        stateTime = Time.time;

        anim.SetInteger("State", (int)_state);
    }

    void Update()
    {
        if (isDragged)
            return;

        switch (state)
        {
            case MovementState.Attack:
                if (Time.time - stateTime >= attackHold)
                    SetMovementState(MovementState.Idle);
                break;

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
