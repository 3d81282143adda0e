using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gold gain label on the canvas. The object stays active so it can be found by name; only its
/// Text is switched on and off.
/// </summary>
public class FloatingTextGold : MonoBehaviour
{
    Text text;
    RectTransform rect;

    float duration = 1f;
    int showing;

    void Awake()
    {
        text = GetComponent<Text>();
        rect = GetComponent<RectTransform>();
        text.enabled = false;
    }

    /// <summary>
    /// Run by the caller's StartCoroutine. A newer call keeps the text shown until its own time is
    /// up.
    /// </summary>
    public IEnumerator ShowGoldText(Transform _target, float _amount)
    {
        rect.anchoredPosition = WorldToScreenPoint.Instance.GetScreenPosition(_target.position);
        text.text = "+" + NumberFormat.FormatNumber(_amount);
        text.enabled = true;
        showing++;

        yield return new WaitForSeconds(duration);

        showing--;
        if (showing <= 0)
        {
            showing = 0;
            text.enabled = false;
        }
    }
}
