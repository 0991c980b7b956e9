using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the tooltip of the Interactable in Richard's reach.
/// </summary>
public class TooltipController : MonoBehaviour
{
    public static TooltipController instance;
    public GameObject panel;
    public Text text;

    void OnEnable()
    {
        TooltipController.instance = this;
    }

    public void Activate(string tooltip)
    {
        this.text.text = tooltip;
        this.panel.SetActive(true);
    }

    public void Deactivate()
    {
        this.panel.SetActive(false);
    }
}
