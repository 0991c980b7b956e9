/*
 * Shows the quit question. Activate opens the panel and starts listening for buttons. While it is
 * active, an Interact press calls Application.Quit, and a Cancel press asks GameController to stop
 * the question. instance is set only when the scene load enables this object, so it is null before
 * Room.Load.
 */
using UnityEngine;

/// <summary>
/// Asks whether to quit: Interact quits the game, Cancel gives control back to Richard.
/// </summary>
public class ConfirmExitDialogController : MonoBehaviour
{
    public static ConfirmExitDialogController instance;
    public GameObject panel;

    protected bool isActive = false;

    void OnEnable()
    {
        ConfirmExitDialogController.instance = this;
    }

    public void Activate()
    {
        this.isActive = true;
        this.panel.SetActive(true);
    }

    public void Deactivate()
    {
        this.isActive = false;
        this.panel.SetActive(false);
    }

    void Update()
    {
        if (!this.isActive)
        {
            return;
        }
        if (Input.GetButtonDown("Interact"))
        {
            Application.Quit();
        }
        if (Input.GetButtonDown("Cancel"))
        {
            GameController.instance.StopConfirmExitDialogController();
        }
    }
}
