using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup for a newly earned achievement; removes itself after three seconds.
/// </summary>
public class AchievementNotificationObject : MonoBehaviour
{
    [SerializeField] Text nameText;

    public void Setup(string _name)
    {
        nameText.text = _name;
        Destroy(gameObject, 3f);
    }
}
