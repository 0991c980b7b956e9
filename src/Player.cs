/*
 * Moves Richard by the held direction buttons, scaled by speed and frame time. Each frame it also
 * shows the tooltip of the nearest Interactable within that Interactable's range. When an Interact
 * press is handled by that Interactable, it plays a sound and raises the hazard counter once.
 * Nothing happens while Richard is inactive or while a dialog is open.
 */
using UnityEngine;

/// <summary>
/// Richard, moved by the presence: Up, Down, Left and Right move him, Interact touches the nearest
/// Interactable in reach and Cancel asks whether to quit. A restricted button does nothing, and
/// "Drunk" reverses the directions.
/// </summary>
public class Player : MonoBehaviour
{
    public static Player instance;
    public Animator animator;
    public float speed = 1.0f;

    protected bool isActive = true;

    void OnEnable()
    {
        Player.instance = this;
    }

    public void Activate()
    {
        this.isActive = true;
    }

    public void Deactivate()
    {
        this.isActive = false;
    }

    protected float Axis(string positive, string negative)
    {
        float value = 0;
        // Holding both buttons of a pair gives 0, and a restricted button counts as not held.
        if (Input.GetButton(positive) && !GameController.instance.HasRestriction(positive))
        {
            value += 1;
        }
        if (Input.GetButton(negative) && !GameController.instance.HasRestriction(negative))
        {
            value -= 1;
        }
        // The inversion applies after restrictions are checked, so under Drunk a held,
        // unrestricted Left moves Richard right.
        return GameController.instance.HasRestriction("Drunk") ? -value : value;
    }

    void Update()
    {
        // While a dialog is open the tooltip keeps its last state, because the code that updates
        // it below does not run.
        if (!this.isActive || DialogController.instance.IsOpen())
        {
            return;
        }

        Vector3 direction = new Vector3(this.Axis("Right", "Left"), this.Axis("Up", "Down"), 0);
        // At speed 1, fifty frames of 1/50 seconds move Richard one unit per step.
        this.transform.position += this.speed * Time.deltaTime * direction;
        this.animator.SetBool("IsMoving", direction.x != 0 || direction.y != 0);

        Interactable inReach = null;
        float nearest = float.MaxValue;
        // FindObjectsOfType only returns components of active objects, so hidden things are never
        // in reach.
        foreach (Interactable interactable in FindObjectsOfType<Interactable>())
        {
            float distance = Vector3.Distance(interactable.transform.position, this.transform.position);
            // Each Interactable has its own range. The comparison with nearest is strict, so on a
            // tie the one found first wins.
            if (distance <= interactable.maxRange && distance < nearest)
            {
                inReach = interactable;
                nearest = distance;
            }
        }

        if (inReach != null)
        {
            TooltipController.instance.Activate(inReach.tooltip);
        }
        else
        {
            TooltipController.instance.Deactivate();
        }

        // Each handled touch is Richard controlled once more.
        if (inReach != null && Input.GetButtonDown("Interact") && inReach.Interact())
        {
            if (inReach.sfx != null)
            {
                inReach.sfx.Play();
            }
            else
            {
                GameController.instance.PlayInteractSFX();
            }
            GameController.instance.IncrementHazardCounter();
        }

        // Cancel is checked even in a frame where Interact was handled.
        if (Input.GetButtonDown("Cancel"))
        {
            GameController.instance.StartConfirmExitDialogController();
        }
    }
}
