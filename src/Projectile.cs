using UnityEngine;

/// <summary>
/// Pooled monster shot. Linear flies straight, Arcing flies in an arc, LineRenderer hits at once.
/// </summary>
public class Projectile : MonoBehaviour
{
    Boss boss;
    PlayerData pd;

    float damage;
    float speed;
    ProjectileType type;

    Vector3 start;
    Vector3 end;
    float distance;
    float travelled;
    bool isFlying;

    float arcHeight = 2f;

    public void Setup(Boss boss, PlayerData pd, Transform spawn, float damage, float speed, ProjectileType type, Color color)
    {
        this.boss = boss;
        this.pd = pd;
        this.damage = damage;
        this.speed = speed;
        this.type = type;

        GetComponent<Renderer>().material.color = color;

        start = spawn.position;
        end = boss.transform.position;
        distance = Vector3.Distance(start, end);
        travelled = 0;
        transform.position = start;

        if (type == ProjectileType.LineRenderer)
        {
            Hit();
            return;
        }

        isFlying = true;
    }

    void Update()
    {
        if (!isFlying)
            return;

        if (type == ProjectileType.Arcing)
        {
            travelled += speed * Time.deltaTime;
            float t = Mathf.Min(travelled / distance, 1f);
            // 4t(1-t) is 0 at both ends and 1 halfway.
            transform.position = Vector3.Lerp(start, end, t) + Vector3.up * arcHeight * 4f * t * (1f - t);
            if (t >= 1f)
                Hit();
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, end, speed * Time.deltaTime);
            if (transform.position == end)
                Hit();
        }
    }

    void Hit()
    {
        isFlying = false;
        boss.TakeDamage(pd.PowerMultiplier(damage), false, true);
        gameObject.SetActive(false);
    }
}
