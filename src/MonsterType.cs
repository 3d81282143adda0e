using UnityEngine;

/// <summary>
/// Stats of one monster level. ids start at 1; the next level's index in
/// MonsterManager.monsterTypes equals this id.
/// </summary>
[System.Serializable]
public class MonsterType
{
    public int id;
    public string mobName;
    public string description;
    public float price;
    public float damage;
    public float AttackSpeed;
    public float MoveSpeed;
    /// <summary>
    /// Pooling name of the projectile prefab.
    /// </summary>
    public string projectile;
    public float projectileSpeed;
    public ProjectileType projectileType;
    public Color projectileColor;
}
