using UnityEngine;

/// <summary>
/// Menu panels that close together when a dialog or another panel opens.
/// </summary>
public class MenuManager : MonoBehaviour
{
    [SerializeField] GameObject[] panels;

    public void ClosePanel()
    {
        foreach (GameObject panel in panels)
        {
            panel.SetActive(false);
        }
    }
}
