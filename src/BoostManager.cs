using UnityEngine;
using UnityEngine.UI;

public class BoostManager : MonoBehaviour
{
    [SerializeField] Text timeText;
    float damageBoostTime;
    bool damageBoostActive;
    float damageMultiplier = 2;
    
    void Awake()
    {
        // Loads during Awake so Start can see a saved boost time and resume it.
        if (IO.FileExist("boost_data.bin"))            
            Load_Boost();
    }

    void Start()
    {
        // A boost saved with time remaining starts counting down again without being re-bought.
        if (damageBoostTime > 0)
            damageBoostActive = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (damageBoostActive)
        {
            damageBoostTime -= 1 * Time.deltaTime;
            if (damageBoostTime <= 0)
            {
                damageBoostTime = 0;
                damageBoostActive = false;
            }
            // The label only refreshes while active, so it keeps showing zero once the boost ends.
            timeText.text = NumberFormat.FormatTime(damageBoostTime);
        }
    }

    public void SetDamageBoostTime(float amt)
    {
        // Adds to any remaining time, so buying twice stacks the duration.
        damageBoostTime += amt;
        damageBoostActive = true;
    }

    public float GetDamageBoost()
    {
        if (damageBoostActive)
            return damageMultiplier;        
        else
            return 1;        
    }

    /// <summary>
    /// Spreads dmg evenly over time, multiplies the part that falls within the remaining boost, and
    /// reduces the remaining boost by the elapsed time, floored at zero.
    /// </summary>
    public double GetOfflineDamageBoost(double dmg, double time)
    {
        
        double dps = dmg / time;
        double boost = 0;
        double boostedTime = 0;
        if (time >= damageBoostTime) //time elapsed is longer than the damage boost duration so boost everything
        {
            double normalTime = time - damageBoostTime;
            boostedTime = damageBoostTime;
            // e.g. dmg 100, time 10, boost 4 gives 10*4*2 + 10*6 = 140.
            boost = dps * boostedTime * damageMultiplier + dps * normalTime;
            damageBoostTime = 0;
        }
        else //time elapsed is less than damage boost duration so boost elapsed time and reduce remaining boost time
        {
            boostedTime = time;            
            boost = dps * boostedTime * damageMultiplier;
            // Elapsed time is shorter than the boost, so some boost time is left for after the
            // offline catch-up.
            damageBoostTime -= (float)time;            
        }
        return boost;
    }

    void OnApplicationQuit()
    {
        Save_Boost();
    }

    public void Save_Boost()
    {
        BoostData bd = new BoostData();        
        bd.damageBoostTime_data = damageBoostTime;
        IO.Save(bd, "boost_data.bin");
    }

    void Load_Boost()
    {
        BoostData bd = IO.Load<BoostData>("boost_data.bin");        
        damageBoostTime = bd.damageBoostTime_data;
    }
}

[System.Serializable]
public class BoostData
{
    public float damageBoostTime_data;
}
