/*
 * Drives one reusable confirmation dialog: a caller adds its own listeners to buttonAccept, then
 * Setup shows the dialog with a message, and enabling it closes the open menu panel. CancelConfirm
 * clears those listeners and hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class Confirms : MonoBehaviour
{
    MenuManager mm;

    public Button buttonAccept;
    [SerializeField] Button buttonDecline;
    [SerializeField] Text infoText;

    private void Awake()
    {
        mm = GameObject.Find("Managers").GetComponent<MenuManager>();
    }

    private void OnEnable()
    {        
        mm.ClosePanel();
    }

    public void Setup(string _text)
    {
        gameObject.SetActive(true);
        infoText.text = _text;
    }

    public void CancelConfirm()
    {
        buttonAccept.onClick.RemoveAllListeners();
        gameObject.SetActive(false);
    }
}
