/*
 * Oven interaction that, once the Dough or True Dough flag is set, shows setting instructions and
 * then starts the oven minigame; without either flag it shows only a hint dialog.
 */
using UnityEngine;

public class StartElectricOvenMinigame : Interactable
{

    public override bool Interact()
    {
        //Assign key interaction code
        if (GameController.instance.HasFlag("Dough") || GameController.instance.HasFlag("True Dough"))
        {
            GameController.instance.StartDialog( 
                new string[] { "Please select the settings for the recipe.", 
                "INFO: Select a setting using the left or right keys, use the up and down keys to adjust it, select \"Bake\" to use your settings."},
                () => {
                    // Runs as the dialog's completion callback, so the minigame starts only after
                    // both instruction lines have been shown.
                    GameController.instance.StartElectricOvenMinigame();
            });
            return true;
        }
        else
        {
            GameController.instance.StartDialog(new string[] {
                "This is the Breadmaker 2000, it seems like its made specifically for something, what could that be?.",
                "There's a small note next to it, it says: \"+ 273\"."
            });
            // Both branches return true, so every interaction with the oven counts as handled.
            return true;
        }    
    }
}
