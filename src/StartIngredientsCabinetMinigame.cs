/*
 * Cabinet interaction gated on the Refrigerator flag: with the flag, it shows instructions and
 * opens the ingredient-picking minigame when the dialog ends; without it, it shows a one-line
 * description.
 */
using UnityEngine;

public class StartIngredientsCabinetMinigame : Interactable
{

    public override bool Interact()
    {
        //Assign key interaction code
        if (GameController.instance.HasFlag("Refrigerator"))
        {
            GameController.instance.StartDialog(
                new string[] { "You look at the ingredients, you feel like Richard would like to make something.",
                "INFO: Select the ingredients to pickup.",
                "INFO: You can carry any number of ingredients, but its better to grab only what you will need."},
                () => {
                    // Passed as the dialog callback, so the cabinet minigame opens only after all
                    // three lines have been read.
                    GameController.instance.StartCabinetMinigame();
                });
            return true;
        }
        else
        {
            GameController.instance.StartDialog(new string[] {
                "It's a cabinet, there seems to be a lot of ingredients here."
            });
            // Returns true in both branches.
            return true;
        }
    }
}
