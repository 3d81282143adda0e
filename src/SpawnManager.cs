/*
 * Places pooled coins and crates at random points over the ground. Start begins a coin timer, and
 * each coin spawn schedules the next one, giving one coin every 30 to 120 seconds in an endless
 * chain. Crates appear only when SpawnCrate is called; they are parented under Mobs and counted
 * along with the monsters.
 */
using UnityEngine;
using System.Collections;

public class SpawnManager : MonoBehaviour{

    MonsterManager mm;
    Pooling pool;

    Transform ground, mobParent;

    float coinTimerMin = 30f;
    float coinTimeMax = 120f;

    void Awake(){
        mm = GetComponent<MonsterManager>();
        ground = GameObject.Find("Level/GroundMid").transform;
        mobParent = GameObject.Find("Mobs").transform;
        pool = GetComponent<Pooling>();
    }

    void Start(){
        StartCoroutine(CoinTimer(GetRandomTime(coinTimerMin, coinTimeMax)));
    }

    void SpawnCoin(){
        GameObject coin = pool.RequestGameObject("Coin");
        coin.transform.position = GetSpawnPosition();
        coin.transform.rotation = Quaternion.identity;
        // Starting the next timer here is what keeps the coin chain going after the first coin.
        StartCoroutine(CoinTimer(GetRandomTime(coinTimerMin, coinTimeMax)));
    }
    public void SpawnCrate(){
        GameObject crate = pool.RequestGameObject("Crate");
        crate.transform.position = GetSpawnPosition();
        crate.transform.rotation = Quaternion.identity;
        crate.transform.SetParent(mobParent);
        // Crates sit under the mob parent, so the mob count is refreshed after each one.
        mm.CountMobs(true);
    }

    IEnumerator CoinTimer(float timer){
        yield return new WaitForSeconds(timer);
        SpawnCoin();
    }

    public Vector3 GetSpawnPosition(){
        Vector3 scale = ground.localScale;
        // The ground's scale sets the range. For example, scale.x 11 gives maxX 5, so x falls in
        // [-5, 5]; scale.y bounds the world z coordinate.
        float maxX = (scale.x - 1f) / 2;
        float maxY = (scale.y - 1f) / 2;

        float x = Random.Range(-maxX, maxX);
        float y = Random.Range(-maxY, maxY);
        return new Vector3(x, 0, y);
    }

    float GetRandomTime(float min, float max){
        return Random.Range(min, max);
    }
}
