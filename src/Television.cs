/*
 * TV interaction that, once both True Coffee and True Bread flags are set, switches to the on
 * sprite, adds the Tv flag and plays the news dialog, then reveals the cellphone object; otherwise
 * it shows a refusal line.
 */
using UnityEngine;

public class Television : Interactable
{
    public GameObject cellphoneP;
    public SpriteRenderer spriteRenderer;
    public Sprite onSprite;

    public override bool Interact()
    {
        //Assign key interaction code
        if (GameController.instance.HasFlag("True Coffee") && GameController.instance.HasFlag("True Bread"))
        {
            spriteRenderer.sprite = onSprite;
            // The flag is added before the dialog starts, so it is already set while the news
            // lines are still showing.
            GameController.instance.AddFlag("Tv");
            GameController.instance.StartDialog(
                new string[] { "Richard doesn't want to watch TV right now, but your control over him is too strong.",
                    "Richard turns on the TV.",
                        "The reporter talks about a murder that occurred tonight. The victim was a detective...",
                        "Richard: If only he hadn't gotten involved with the wrong people...",
                "You feel something rumbling in Richard's pocket." },
                () =>
                {
                    // Activated only from the dialog callback, so the phone appears after the last
                    // line about the pocket rumbling.
                    cellphoneP.SetActive(true);
                });

            return true;
        }
        else
        {
            GameController.instance.StartDialog(new string[] {
            "Richard doesn't want to watch TV right now."
        });
            return true;
        }
    }
}
