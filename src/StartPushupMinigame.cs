/*
 * Exercise mat interaction with no flag check: it shows pushup instructions and starts the pushup
 * minigame from the dialog callback.
 */
using UnityEngine;

public class StartPushupMinigame : Interactable
{

    public override bool Interact()
    {
        //Assign key interaction code
        GameController.instance.StartDialog(
            new string[] { "It's Richard's exercise mat, maybe exercising will help you get more control over his body.",
                "INFO: While doing pushups, press the key shown on screen to do your reps.",
                "INFO: If you press the wrong key you might lose your form and have to start over."},
            () => {
                // Deferred to the callback so the minigame begins only after the instructions
                // finish.
                GameController.instance.StartPushup();
            });
        return true;
    }
}
