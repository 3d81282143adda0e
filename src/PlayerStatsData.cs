/*
 * Serializable snapshot of PlayerData written to and read from player_data.bin. Each field mirrors
 * one PlayerData value, with mobSlots_data taken from MonsterManager and highestLevel_data holding
 * level then stage, and must match PlayerData's save and load lists.
 */
using System;

[Serializable]
public class PlayerStatsData
{
    public float clickDmg_data;
    public float critChance_data;
    public float critMulti_data;
    public bool monsterCrate_data;
    public int crateMobId_data;
    public float crateTimer_data;

    public bool autoMerge_data;
    public bool holdToClick_data;
    public int mobSlots_data;

    public float offlineTime_data;
    public float offlineEffectiveness_data;

    public float totalGold_data;
    public float totalDamage_data;
    public float sessionDamage_data;
    public float prevDamage_data;
    public float highestDamage_data;
    public int totalPrestiges_data;
    public int totalClicks_data;
    public int[] highestLevel_data;
    public float highestDps_data;
    public float power_data;

    public DateTime beganPlaying_data;
}
