/*
 * Fills a progress bar over timer seconds, and when it is full and not locked it resets and spawns
 * a crate through SpawnManager. While isLocked is set, the full bar stays full and pulses toward
 * red.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrateManager : MonoBehaviour
{    
    SpawnManager sm;
    [SerializeField] Image fillbar;

    float cooldown;
    public float timer = 60f;
    
    Color colorA;
    Color colorB = Color.red;
    float colorSpeed = 2f;
    public bool isLocked;

    private void Awake()
    {
        sm = GetComponent<SpawnManager>();        
    }

    private void Start()
    {
        colorA = fillbar.color;
    }

    void Update()
    {
        ProgressBar();        
    }

    void ProgressBar()
    {
        if (cooldown >= timer)
        {
            if (isLocked)
                LerpColor();                        
            else
            {
                fillbar.color = colorA;
                cooldown = 0f;
                sm.SpawnCrate();
            }
        }
        else
        {
            cooldown += Time.deltaTime;
            fillbar.fillAmount = (cooldown / timer);
        }
    }

    void LerpColor()
    {
        // PingPong at speed 2 rises from 0 to 1 in half a second and falls back in the next half.
        float t = Mathf.PingPong(Time.time * colorSpeed, 1f);
        fillbar.color = Color.Lerp(colorA, colorB, t);
    }
}
