/*
 * Grants a named flag once its prerequisites hold, showing one of three dialogs: one when the flag
 * is already held, one when it can be gained, one when it is blocked. The grant happens in the
 * activation dialog's callback. That callback also toggles the configured objects and strips the
 * listed flags.
 */
using UnityEngine;

public class Flag : Interactable
{
    public bool acquireOnlyOnce = true;
    public string[] requiredFlags;
    public string[] forbiddenFlags;
    public string flagName;
    public string[] flagsToRemoveWhenFlagIsAcquired;
    public string[] dialogTextsInactiveFlag;
    public string[] dialogTextsActivateFlag;
    public string[] dialogTextsActiveFlag;
    public GameObject[] objectsToActivateWhenFlagIsAccquired;
    public GameObject[] objectsToDeactivateWhenFlagIsAccquired;

    public override bool Interact()
    {
        return this.Activate();
    }

    protected bool Activate()
    {
        // With acquireOnlyOnce set, a held flag only replays the active-flag text. Returning false
        // when that text is empty signals that nothing happened.
        if(this.acquireOnlyOnce && GameController.instance.HasFlag(this.flagName))
        {
            if(this.dialogTextsActiveFlag.Length > 0)
            {
                GameController.instance.StartDialog(this.dialogTextsActiveFlag);
                return true;
            }
            return false;
        }
        else
        {
            // Every required flag must be present and no forbidden flag may be; each loop stops at
            // the first failure.
            bool fulfilled = true;
            foreach(string flag in requiredFlags)
            {
                if(!GameController.instance.HasFlag(flag))
                {
                    fulfilled = false;
                    break;
                }
            }
            foreach(string flag in forbiddenFlags)
            {
                if (GameController.instance.HasFlag(flag))
                {
                    fulfilled = false;
                    break;
                }
            }

            if (fulfilled)
            {
                // AddFlag skips an empty flagName but still toggles the objects. When there is no
                // activation text, StartDialog runs this callback at once.
                GameController.instance.StartDialog(this.dialogTextsActivateFlag, delegate () {
                    GameController.instance.AddFlag(this.flagName, this.objectsToActivateWhenFlagIsAccquired, this.objectsToDeactivateWhenFlagIsAccquired);
                    foreach(string flag in flagsToRemoveWhenFlagIsAcquired)
                    {
                        GameController.instance.RemoveFlag(flag);
                    }
                });
                return true;
            }
            else if(this.dialogTextsInactiveFlag.Length > 0)
            {
                GameController.instance.StartDialog(this.dialogTextsInactiveFlag);
                return true;
            }
            return false;
        }
    }
}
