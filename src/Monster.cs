using UnityEngine;

/// <summary>
/// A pooled monster; touching another monster of the same level may merge them.
/// </summary>
public class Monster : MonoBehaviour
{
    MonsterManager mm;
    Pooling pool;

    public MonsterType monsterType;

    void Awake()
    {
        mm = GameObject.Find("Managers").GetComponent<MonsterManager>();
        pool = GameObject.Find("Managers").GetComponent<Pooling>();
    }

    /// <summary>
    /// Returns the monster to its pool, optionally with merge particles at its position.
    /// </summary>
    public void Disolve(bool _playFX)
    {
        if (_playFX)
            pool.RequestGameObject("MergeParticles").transform.position = transform.position;

        gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider other)
    {
        Monster otherMonster = other.GetComponent<Monster>();
        if (otherMonster != null)
            mm.MergeMobs(this, otherMonster);
    }
}
