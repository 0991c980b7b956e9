/*
 * Runs the counter where dough is made, reading and setting inventory flags through
 * GameController. A first use with Water plus plain or better ingredients adds "Dough Prepared"
 * and either "Dough" or "True Dough". Other ingredient states get a warning, and everything else
 * shows a description of the counter.
 */
using UnityEngine;

public class BreadPreparationArea : Interactable
{
    public override bool Interact()
    {
        if (!GameController.instance.HasFlag("Dough Prepared"))
        {
            if (GameController.instance.HasFlag("Water"))
            {
                // Plain ingredients are checked first, so a player holding both ingredient flags
                // gets ordinary dough.
                if (GameController.instance.HasFlag("Dough Ingredients"))
                {
                    GameController.instance.AddFlag("Dough Prepared");
                    GameController.instance.AddFlag("Dough");
                    GameController.instance.StartDialog(new string[] { "You have made some dough." });
                    return true;
                }
                else if (GameController.instance.HasFlag("True Dough Ingredients"))
                {
                    GameController.instance.AddFlag("Dough Prepared");
                    GameController.instance.AddFlag("True Dough");
                    GameController.instance.StartDialog(new string[] { "You have made a really nice dough." });
                    return true;
                }
            }

            // Reached when Water is missing, or when only bad ingredients are held. Once dough is
            // prepared, this check is skipped entirely.
            if (GameController.instance.HasFlag("Bad Dough Ingredients") || GameController.instance.HasFlag("Dough Ingredients") || GameController.instance.HasFlag("True Dough Ingredients"))
            {
                GameController.instance.StartDialog(new string[] { "The ingredients don't seem quite right." });
                return true;
            }
        }

        GameController.instance.StartDialog(new string[] { "It's a clean counter, ideal for preparing food." });
        return true;
    }
}
