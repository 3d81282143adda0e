/*
 * Shows one reward tile. Setup only turns the checkmark and outline on, so tiles start from the
 * prefab's state, and SetEarned toggles the checkmark after a claim.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardObject : MonoBehaviour
{    
    [SerializeField] Image icon;
    [SerializeField] GameObject checkmark;
    [SerializeField] Text amount;
    [SerializeField] Outline outline;
    
    public void Setup(Sprite _icon, string _amount, bool _earned, bool _isDaily)
    {
        icon.sprite = _icon;
        amount.text = _amount;
        if (_earned)
            checkmark.SetActive(true);
        if (_isDaily)
            outline.enabled = true;
    }

    public void SetEarned(bool show)
    {
        checkmark.SetActive(show);
    }
}
