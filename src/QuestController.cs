/*
 * Toggles the quest panel open or closed on each click by flipping the Open bool on the parent
 * Animator.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class QuestController : MonoBehaviour, IPointerClickHandler
{
    Animator anim;
    bool isOpen;

    private void Awake() => anim = GetComponentInParent<Animator>();

    public void OnPointerClick(PointerEventData eventData) => ToggleQuest();

    void ToggleQuest()
    {
        isOpen = !isOpen;
        anim.SetBool("Open", isOpen);
    }
}
