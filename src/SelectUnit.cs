/*
 * Shows a selection ring and a stat tooltip for one chosen monster and lets the player sell it.
 * SetTarget with a transform opens both and fills the tooltip; with null it hides them and Update
 * stops tracking. While a target is set, the ring follows it at the ring's own height and the
 * tooltip sits at the target's screen position each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectUnit : MonoBehaviour
{
    MonsterManager mm;
    Quest quest;

    public Transform target;
    RectTransform rt;

    [SerializeField] GameObject ring;
    [SerializeField] GameObject toolTip;
    [SerializeField] Text textName;
    [SerializeField] Text textData;
    [SerializeField] RectTransform canvas;

    MonsterType monster;

    bool gotTarget;

    private void Awake()
    {
        mm = GameObject.Find("Managers").GetComponent<MonsterManager>();
        quest = GameObject.Find("Managers").GetComponent<Quest>();

        rt = toolTip.GetComponent<RectTransform>();
    }

    public void SetTarget(Transform trans, MonsterType _monster)
    {
        target = trans;
        monster = _monster;

        if (target != null)
            gotTarget = true;
        else gotTarget = false;

        EnableTargetInfo(gotTarget);
    }

    void EnableTargetInfo(bool activate)
    {
        ring.SetActive(activate);
        toolTip.SetActive(activate);
        if (activate)
            PopulateTooltip();
    }

    void PopulateTooltip()
    {
        // Combined damage is damage times attack speed, e.g. 10 at 1.5 gives 15.
        float _combinedDamage = monster.damage * monster.AttackSpeed;
        textName.text = monster.mobName;
        textData.text = NumberFormat.FormatNumber(_combinedDamage) + "\n" + monster.damage + "\n" + monster.AttackSpeed + "\n" + monster.MoveSpeed;
    }

    public void CloseTooltip() => SetTarget(null, null);

    /// <summary>
    /// Dissolves the monster and pays its price, then clears the selection, which must come after
    /// both steps because it nulls target and monster; the recount and the uid 13 report update the
    /// monster count and the sell quest.
    /// </summary>
    public void SellMob()
    {
        target.GetComponent<Monster>().Disolve(true);
        Currency.AddGold(monster.price, true);
        SetTarget(null, null);
        mm.CountMobs(true);
        quest.UpdateQuest(13, 1, 0);
    }

    void Update()
    {
        if (gotTarget)
            FollowTarget();
    }

    void FollowTarget()
    {
        Vector3 pos = target.position;
        pos.y = ring.transform.position.y;
        ring.transform.position = pos;

        rt.anchoredPosition = WorldToScreenPoint.Instance.GetScreenPosition(target.position);
    }
}
