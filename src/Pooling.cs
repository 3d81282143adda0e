/*
 * Keeps named pools of reusable GameObjects loaded from Resources/Prefabs, so callers get an
 * object by pool name instead of instantiating one. Start builds the fixed pools and one per
 * monster type, so a request made before Start finds no pool and gets null. A pooled object counts
 * as free again once it is inactive: a request reactivates the first inactive one, or instantiates
 * the prefab when none is free.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pooling : MonoBehaviour
{
    MonsterManager mm;
    Transform poolParent;
    List<Pools> allPools = new List<Pools>();

    void Awake()
    {
        mm = GetComponent<MonsterManager>();
        poolParent = GameObject.Find("Pools").transform;
    }

    void Start()
    {
        CreatePools("Projectile01", "Projectiles/", true);
        CreatePools("Monster", "Monsters/", false);
        CreatePools("Coin", "Misc/", true);
        CreatePools("Crate", "Misc/", false);
        CreatePools("FloatingDamageText", "Misc/", false);
        CreatePools("MergeParticles", "Misc/", true);

        foreach (MonsterType m in mm.monsterTypes)
            CreatePools("mob" + m.id, "Monsters/", false);
    }

    /// <summary>
    /// Create new pools
    /// </summary>
    /// <param name="_name">name of pool to create</param>
    /// <param name="_folder">point to the specific file location inside resources/prefabs</param>
    /// <param name="_useParent">if true, spawned objects will be parented to a gameobject named after the pool</param>
    void CreatePools(string _name, string _folder, bool _useParent)
    {
        Pools pool = new Pools();
        pool.poolName = _name;
        pool.useParent = _useParent;
        // The path is Prefabs/ plus folder plus pool name, so the prefab must carry the pool's
        // exact name; the as cast yields null for a missing or non-GameObject asset.
        pool.prefab = Resources.Load("Prefabs/" +_folder + _name) as GameObject;

        if (_useParent)
        {
            // The holder is named after the pool because RequestGameObject finds it again with
            // Find(_name) under the Pools object.
            GameObject _parent = new GameObject(_name);
            _parent.transform.SetParent(poolParent);
        }
        pool.poolObjects = new List<GameObject>();
        allPools.Add(pool);
    }

    /// <summary>
    /// Linear search by pool name; returns null when no pool has that name. New instances are
    /// renamed to the pool name and added to the pool so later requests can reuse them.
    /// </summary>
    public GameObject RequestGameObject(string _name)
    {
        GameObject newObj = null;
        for (int i = 0; i < allPools.Count; i++)
        {
            if (allPools[i].poolName == _name)
            {
                for (int p = 0; p < allPools[i].poolObjects.Count; p++)
                {
                    if (!allPools[i].poolObjects[p].activeSelf)
                    {
                        newObj = allPools[i].poolObjects[p];
                        newObj.SetActive(true);
                        return newObj;
                    }
                }

                newObj = Instantiate(allPools[i].prefab);
                if (allPools[i].useParent)
                    newObj.transform.SetParent(poolParent.transform.Find(_name).transform);
                newObj.name = _name;
                allPools[i].poolObjects.Add(newObj);
                return newObj;
            }
        }

        return newObj;
    }
}

public class Pools
{
    public string poolName;
    public bool useParent;
    public GameObject prefab;

    public List<GameObject> poolObjects;
}
