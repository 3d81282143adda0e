using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Defines the monster levels, spawns and merges monsters under "Mobs", keeps the slot count and
/// dps, and saves the monsters to mob_data.bin.
/// </summary>
public class MonsterManager : MonoBehaviour
{
    Pooling pool;
    AudioManager am;
    ShopManager shop;
    CrateManager cm;
    Quest quest;
    Achievements achievements;
    PlayerData pd;
    SelectUnit su;

    Transform mobParent;

    /// <summary>
    /// Indexed by level, so monsterTypes[i].id is i + 1.
    /// </summary>
    public MonsterType[] monsterTypes;
    List<MonsterType> types = new List<MonsterType>();

    public int maxMobs = 10;
    public int mobSlots;
    public float dps;

    void Awake()
    {
        pool = GetComponent<Pooling>();
        am = GetComponent<AudioManager>();
        shop = GetComponent<ShopManager>();
        cm = GetComponent<CrateManager>();
        quest = GetComponent<Quest>();
        achievements = GetComponent<Achievements>();
        pd = GameObject.Find("Player").GetComponent<PlayerData>();
        su = GameObject.Find("Player").GetComponent<SelectUnit>();
        mobParent = GameObject.Find("Mobs").transform;

        AddMonsterTypes();

        // The shop lists monsterTypes, so it is built here once they exist.
        shop.Init();
    }

    void Start()
    {
        // Pooling creates the mob pools in its own Start, which runs before this one.
        if (IO.FileExist("mob_data.bin"))
            Load_Mobs();

        CountMobs(false);
    }

    void AddMonsterTypes()
    {
        //              _id, _name,         _desc,                                      _price,     _damage, _atkSpd, _moveSpd, _projSpeed, _projType,                      _projColor
        CreateMonsterType(1, "Blob",        "A wobbly slime that spits goo.",            25f,        1f,     1f,      1f,       8f,         ProjectileType.Linear,          new Color(0.3f, 0.9f, 0.3f));
        CreateMonsterType(2, "Sprout",      "An angry little plant lobbing seeds.",      100f,       3f,     1.05f,   1.1f,     8.5f,       ProjectileType.Arcing,          new Color(0.6f, 1f, 0.2f));
        CreateMonsterType(3, "Imp",         "Mischievous and fond of fire bolts.",       400f,       8f,     1.1f,    1.25f,    9f,         ProjectileType.LineRenderer,    new Color(1f, 0.5f, 0f));
        CreateMonsterType(4, "Gremlin",     "Chews cables, shoots sparks.",              1600f,      20f,    1.1f,    1.4f,     9.5f,       ProjectileType.Linear,          new Color(1f, 0.9f, 0.1f));
        CreateMonsterType(5, "Golem",       "Slow to anger, hurls heavy rocks.",         6400f,      50f,    1.15f,   1.5f,     10f,        ProjectileType.Arcing,          new Color(0.6f, 0.4f, 0.2f));
        CreateMonsterType(6, "Wyvern",      "Breathes a beam of frost.",                 25600f,     125f,   1.2f,    1.65f,    10.5f,      ProjectileType.LineRenderer,    new Color(0.3f, 0.8f, 1f));
        CreateMonsterType(7, "Lich",        "Commands the arcane from beyond the grave.",102400f,    300f,   1.25f,   1.8f,     11f,        ProjectileType.Linear,          new Color(0.7f, 0.2f, 1f));
        CreateMonsterType(8, "Behemoth",    "The end of every boss.",                    409600f,    750f,   1.3f,    2f,       12f,        ProjectileType.Arcing,          new Color(1f, 0.1f, 0.1f));

        monsterTypes = types.ToArray();
    }

    void CreateMonsterType(int _id, string _name, string _desc, float _price, float _damage, float _attackSpeed, float _moveSpeed, float _projectileSpeed, ProjectileType _projectileType, Color _projectileColor)
    {
        MonsterType type = new MonsterType();
        type.id = _id;
        type.mobName = _name;
        type.description = _desc;
        type.price = _price;
        type.damage = _damage;
        type.AttackSpeed = _attackSpeed;
        type.MoveSpeed = _moveSpeed;
        type.projectile = "Projectile01";
        type.projectileSpeed = _projectileSpeed;
        type.projectileType = _projectileType;
        type.projectileColor = _projectileColor;
        types.Add(type);
    }

    /// <summary>
    /// level is the zero-based index into monsterTypes.
    /// </summary>
    public void SpawnMob(int level, Vector3 pos)
    {
        MonsterType type = monsterTypes[level];

        GameObject mob = pool.RequestGameObject("mob" + type.id);
        mob.transform.SetParent(mobParent);
        mob.transform.position = pos;

        mob.GetComponent<Monster>().monsterType = type;
        mob.GetComponent<Attack>().Setup(type);
        mob.GetComponent<Movement>().Setup(type.MoveSpeed);

        CountMobs(true);
    }

    /// <summary>
    /// Counts active monsters and crates; when every slot is taken the monster shop and crates are
    /// locked.
    /// </summary>
    public void CountMobs(bool updateQuest)
    {
        int count = 0;
        for (int i = 0; i < mobParent.childCount; i++)
        {
            if (mobParent.GetChild(i).gameObject.activeSelf)
                count++;
        }

        bool full = count >= maxMobs + mobSlots;
        shop.DisableMobShop(!full);
        cm.isLocked = full;

        // "Full House"
        if (updateQuest)
            quest.UpdateQuest(5, count, count);

        CalculateDps();
    }

    public void CalculateDps()
    {
        dps = 0;
        for (int i = 0; i < mobParent.childCount; i++)
        {
            Transform child = mobParent.GetChild(i);
            if (!child.gameObject.activeSelf)
                continue;

            Monster monster = child.GetComponent<Monster>();
            if (monster != null)
                dps += monster.monsterType.damage * monster.monsterType.AttackSpeed;
        }

        if (dps > pd.highestDps)
            pd.highestDps = dps;
        pd.UpdateStatsText();

        // "Autopia"
        quest.UpdateQuest(11, dps, dps);
    }

    /// <summary>
    /// Merges two monsters of the same level into one of the next level, at the spot of the one not
    /// being dragged. Needs a drag or the auto merge upgrade.
    /// </summary>
    public void MergeMobs(Monster _a, Monster _b)
    {
        // Both monsters report the same collision; the second call finds them already dissolved.
        if (!_a.gameObject.activeSelf || !_b.gameObject.activeSelf)
            return;
        if (_a.monsterType.id != _b.monsterType.id)
            return;
        if (_a.monsterType.id >= monsterTypes.Length)
            return;

        bool aDragged = _a.GetComponent<Movement>().isDragged;
        bool bDragged = _b.GetComponent<Movement>().isDragged;
        if (!aDragged && !bDragged && !pd.autoMerge)
            return;

        Vector3 place = aDragged ? _b.transform.position : _a.transform.position;
        // ids start at 1, so the id is also the index of the next level.
        int nextLevel = _a.monsterType.id;

        // A selected monster that merges away takes its ring and tooltip with it.
        if (su.target == _a.transform || su.target == _b.transform)
            su.CloseTooltip();

        _a.Disolve(false);
        _b.Disolve(false);
        SpawnMob(nextLevel, place);

        am.Play(AudioClips.clip.Merge);
        pool.RequestGameObject("MergeParticles").transform.position = place;

        quest.UpdateQuest(4, 1, 0);
        achievements.GetAchievementProgress(51, 1);
    }

    void OnApplicationQuit()
    {
        Save_Mobs();
    }

    public void Save_Mobs()
    {
        List<SavedMob> mobs = new List<SavedMob>();
        for (int i = 0; i < mobParent.childCount; i++)
        {
            Transform child = mobParent.GetChild(i);
            if (!child.gameObject.activeSelf)
                continue;

            Monster monster = child.GetComponent<Monster>();
            if (monster == null)
                continue;

            SavedMob mob = new SavedMob();
            mob.level = monster.monsterType.id - 1;
            mob.x = child.position.x;
            mob.z = child.position.z;
            mobs.Add(mob);
        }

        MobData data = new MobData()
        {
            mobs_data = mobs
        };
        IO.Save(data, "mob_data.bin");
    }

    void Load_Mobs()
    {
        MobData data = IO.Load<MobData>("mob_data.bin");
        foreach (SavedMob mob in data.mobs_data)
        {
            SpawnMob(mob.level, new Vector3(mob.x, 0, mob.z));
        }
    }
}

[System.Serializable]
public class MobData
{
    public List<SavedMob> mobs_data;
}

/// <summary>
/// level is the zero-based index into monsterTypes. Position is stored as floats because Vector3
/// is not serializable.
/// </summary>
[System.Serializable]
public class SavedMob
{
    public int level;
    public float x;
    public float z;
}
