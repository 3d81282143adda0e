using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pooled damage number: appears above the boss, rises for about a second, then returns to its
/// pool.
/// </summary>
public class FloatingText : MonoBehaviour
{
    Transform boss;
    Text text;

    float duration = 1f;
    float riseSpeed = 1.5f;
    float startTime;

    void Awake()
    {
        boss = GameObject.Find("StageBoss").transform;
        text = GetComponent<Text>();
    }

    public void Setup(float _amount, bool _crit)
    {
        text.text = NumberFormat.FormatNumber(_amount);
        text.color = _crit ? Color.red : Color.white;
        transform.localScale = Vector3.one * (_crit ? 1.5f : 1f);

        // A small sideways offset keeps rapid hits from stacking on one spot.
        transform.position = boss.position + Vector3.up * 2f + new Vector3(Random.Range(-0.5f, 0.5f), 0f, 0f);
        startTime = Time.time;
    }

    void Update()
    {
        transform.position += Vector3.up * riseSpeed * Time.deltaTime;

        if (Time.time - startTime >= duration)
            gameObject.SetActive(false);
    }
}
