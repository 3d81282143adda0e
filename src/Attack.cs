/*
 * Makes a monster fire projectiles at the stage boss on a timed cooldown. Setup must run first
 * with the monster type, which gives the fire rate, projectile and damage. Update fires while the
 * monster is not being dragged and the boss is alive; each shot takes a projectile from the pool,
 * multiplies damage by the current boost and plays a sound for the projectile type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Attack : MonoBehaviour
{
	Boss boss;
	PlayerData pd;
	Movement movement;
	Pooling pool;
	BoostManager bm;
	AudioManager am;
	public Transform bulletSpawn;
	float cooldown;
	bool isStarted;
	MonsterType monster;

	void Awake()
	{
		boss = GameObject.Find("StageBoss").GetComponent<Boss>();
		pd = GameObject.Find("Player").GetComponent<PlayerData>();
		movement = GetComponent<Movement>();
		pool = GameObject.Find("Managers").GetComponent<Pooling>();
		bm = GameObject.Find("Managers").GetComponent<BoostManager>();
		am = GameObject.Find("Managers").GetComponent<AudioManager>();
	}

	public void Setup(MonsterType _monster)
    {
		monster = _monster;
		// cooldown holds the absolute time of the next shot: an AttackSpeed of 2 puts it 0.5 s
		// ahead.
		cooldown = Time.time + 1f / monster.AttackSpeed;

		// Prevents all monsters spawned at game start bursting the boss at once due to no cooldown
		if (!isStarted)
        {
			// Only the first Setup adds this offset, as isStarted stays true afterwards.
			float randomStart = UnityEngine.Random.Range(0f, 5f);
			cooldown += randomStart;
			isStarted = true;
		}
	}

	void Update()
    {
		if (movement.isDragged) return;

		if (!boss.isDead)
        {
			AttackBoss();
        }
	}

	void AttackBoss()
	{
		// Attack animation
		if (Time.time >= cooldown - 0.3f)
		{
			// The state is set during each of the last 0.3 s before a shot, so the animation
			// starts ahead of the projectile.
			movement.SetMovementState(Movement.MovementState.Attack);
		}

		if (Time.time >= cooldown)
		{
			// Timed from now, so a late frame delays the next shot rather than firing missed shots
			// in a burst.
			cooldown = Time.time + 1f / monster.AttackSpeed;
			GameObject bullet = pool.RequestGameObject(monster.projectile);
			bullet.transform.position = bulletSpawn.position;
			bullet.transform.rotation = Quaternion.identity;

			// The boost multiplier is read at fire time, so a boost that ends stops affecting
			// later shots.
			bullet.GetComponent<Projectile>().Setup(boss, pd, bulletSpawn, 
				monster.damage * bm.GetDamageBoost(), monster.projectileSpeed, monster.projectileType, 
				monster.projectileColor);
			
			if(monster.projectileType == ProjectileType.Linear)
            {
				am.Play(AudioClips.clip.Shoot1);
            }
			else if(monster.projectileType == ProjectileType.Arcing)
            {
				am.Play(AudioClips.clip.Shoot2);
			}
			else if(monster.projectileType == ProjectileType.LineRenderer)
            {
				am.Play(AudioClips.clip.Shoot3);
			}
		}
	}
}
