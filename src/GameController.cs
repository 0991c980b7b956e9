/*
 * Keeps the central game state: a set of string flags, a hazard counter that adds and removes
 * movement restrictions as it crosses thresholds, and a queue of UI actions. Other scripts call
 * the Start and Stop methods, most of which append a BufferedAction. Update runs queued actions in
 * order once each has lived through one Update, switching the player, tooltip and minigame
 * controllers on and off. Music volume eases toward zero while silenced is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class GameController : MonoBehaviour
{
    public static GameController instance;
    public AudioSource audioSource;
    public AudioSource interactSfx;
    /// <summary>
    /// These are the hazard thresholds for the first and second movement restrictions and for the
    /// drunk restriction. The counter is capped at the largest of them plus 5.
    /// </summary>
    public int thresholdMovement1 = 10;
    public int thresholdMovement2 = 20;
    public int thresholdDrunk = 50;

    protected bool silenced = false;
    protected HashSet<string> flags = new HashSet<string>();
    /// <summary>
    /// Each entry pairs a level (1, 2 or 3, for the threshold crossed) with a restriction name.
    /// </summary>
    protected List<Tuple<int, string>> restrictions = new List<Tuple<int, string>>();
    protected int hazardCounter = 0;

    protected class BufferedAction
    {
        public string name;
        public string[] stringArray;
        public Action callback;
        /// <summary>
        /// Cleared at the end of the first Update that sees the action, so it only runs on a later
        /// frame.
        /// </summary>
        public bool firstFrame = true;
    }

    protected List<BufferedAction> bufferedActions = new List<BufferedAction>();
    public readonly System.Random random = new System.Random();

    void OnEnable()
    {
        GameController.instance = this;
        // Points ScoreBoard at this controller's flag set.
        ScoreBoard.Instance.flags = this.flags;
    }

    void Update()
    {
        this.audioSource.volume = Mathf.Lerp(this.audioSource.volume, this.silenced ? 0.0f : 0.50f, 0.05f);

        // Stops at the first action still in its first frame, which keeps queue order. An action
        // queued before this Update in a frame runs on the next frame; one queued after it waits
        // two frames.
        while (this.bufferedActions.Count > 0 && !this.bufferedActions[0].firstFrame)
        {
            switch(this.bufferedActions[0].name)
            {
                case "StartDialog": DialogController.instance.Activate(this.bufferedActions[0].stringArray, this.bufferedActions[0].callback); break;
                case "StopDialog": DialogController.instance.Deactivate(); break;
                case "StartCabinetMinigame":
                    Player.instance.Deactivate();
                    TooltipController.instance.Deactivate();
                    IngredientsCabinetController.instance.Activate();
                    break;
                case "StopCabinetMinigame":
                    IngredientsCabinetController.instance.Deactivate();
                    Player.instance.Activate();
                    break;
                case "StartElectricOvenMinigame":
                    Player.instance.Deactivate();
                    TooltipController.instance.Deactivate();
                    ElectricOvenController.instance.Activate();
                    break;
                case "StopElectricOvenMinigame":
                    ElectricOvenController.instance.Deactivate();
                    Player.instance.Activate();
                    break;
                case "StartConfirmExitDialogController":
                    Player.instance.Deactivate();
                    TooltipController.instance.Deactivate();
                    ConfirmExitDialogController.instance.Activate();
                    break;
                case "StopConfirmExitDialogController":
                    ConfirmExitDialogController.instance.Deactivate();
                    Player.instance.Activate();
                    break;
            }
            this.bufferedActions.RemoveAt(0);
        }

        // Marks every action still queued as ready for the next Update.
        foreach(BufferedAction bufferedAction in this.bufferedActions)
        {
            bufferedAction.firstFrame = false;
        }
    }

    public bool HasFlag(string flag)
    {
        return this.flags.Contains(flag);
    }

    public void AddFlag(string flag, GameObject[] objectsToActivate = null, GameObject[] objectsToDeactivate = null)
    {
        // An empty name adds no flag, but the object lists are still applied. The log fires only
        // the first time a flag is gained.
        if (flag != "")
        {
            if (!this.flags.Contains(flag))
            {
                Debug.Log("Got Flag: " + flag);
            }
            this.flags.Add(flag);
        }
        if (objectsToActivate != null)
        {
            foreach (GameObject gameObject in objectsToActivate)
            {
                gameObject.SetActive(true);
            }
        }
        if (objectsToDeactivate != null)
        {
            foreach (GameObject gameObject in objectsToDeactivate)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void RemoveFlag(string flag)
    {
        // Logs only when the flag was held; removing an absent flag changes nothing.
        if (flags.Contains(flag))
        {
            Debug.Log("Lost Flag: " + flag);
        }
        this.flags.Remove(flag);
    }

    public bool HasRestriction(string restriction)
    {
        // Matches by name only, whatever the level.
        foreach(Tuple<int, string> tuple in this.restrictions)
        {
            if(tuple.Item2 == restriction)
            {
                return true;
            }
        }
        return false;
    }

    public void ResetHazardCounter()
    {
        // Clears restrictions of every level and queues a recovery dialog.
        this.restrictions.Clear();
        this.hazardCounter = 0;
        this.StartDialog(new string[] { "You feel like you are fully in control again." });
    }

    public void DecreaseHazardCounter(int step)
    {
        bool triggerDialog = false;

        // Each threshold crossed downward, judged from the value before clamping, removes only the
        // first restriction of that level. With thresholds 10/20/50, dropping from 52 by 45
        // crosses all three, removes one restriction of each level and queues one dialog, leaving
        // 7.
        if (this.hazardCounter >= this.thresholdMovement1 && this.hazardCounter - step < this.thresholdMovement1)
        {
            for (int i = 0; i < this.restrictions.Count; i++)
            {
                if (this.restrictions[i].Item1 == 1)
                {
                    Debug.Log("Removed restriction: " + this.restrictions[i].Item2);
                    this.restrictions.RemoveAt(i);
                    triggerDialog = true;
                    break;
                }
            }
        }
        if (this.hazardCounter >= this.thresholdMovement2 && this.hazardCounter - step < this.thresholdMovement2)
        {
            for (int i = 0; i < this.restrictions.Count; i++)
            {
                if (this.restrictions[i].Item1 == 2)
                {
                    Debug.Log("Removed restriction: " + this.restrictions[i].Item2);
                    this.restrictions.RemoveAt(i);
                    triggerDialog = true;
                    break;
                }
            }
        }
        if (this.hazardCounter >= this.thresholdDrunk && this.hazardCounter - step < this.thresholdDrunk)
        {
            for (int i = 0; i < this.restrictions.Count; i++)
            {
                if (this.restrictions[i].Item1 == 3)
                {
                    Debug.Log("Removed restriction: " + this.restrictions[i].Item2);
                    this.restrictions.RemoveAt(i);
                    triggerDialog = true;
                    break;
                }
            }
        }

        if (triggerDialog)
        {
            this.StartDialog(new string[] { "You feel like you have regained some control." });
        }

        // Clamped so the counter never goes below 0.
        this.hazardCounter = Math.Max(0, this.hazardCounter - step);
        Debug.Log("Hazard Counter: " + this.hazardCounter);
    }

    public void IncrementHazardCounter(int step = 1)
    {
        // Each upward crossing queues its dialog and adds one restriction. From 8 with step 15,
        // both the first and second thresholds are crossed in one call, ending at 23.
        if(this.hazardCounter < this.thresholdMovement1 && this.hazardCounter + step >= this.thresholdMovement1)
        {
            this.StartDialog(new string[] { "Richard: What's wrong with me, it feels like I can't control myself.",
                "Richard is wrestling for control, your movement is impaired." });

            switch (this.random.Next(4))
            {
                case 0: Debug.Log("Add restriction Up"); this.restrictions.Add(new Tuple<int, string>(1, "Up")); break;
                case 1: Debug.Log("Add restriction Right"); this.restrictions.Add(new Tuple<int, string>(1, "Right")); break;
                case 2: Debug.Log("Add restriction Down"); this.restrictions.Add(new Tuple<int, string>(1, "Down")); break;
                case 3: Debug.Log("Add restriction Left"); this.restrictions.Add(new Tuple<int, string>(1, "Left")); break;
            }
        }
        if (this.hazardCounter < this.thresholdMovement2 && this.hazardCounter + step >= this.thresholdMovement2)
        {
            this.StartDialog(new string[] { "Richard: What's happening? I need to stop this." });

            switch (this.random.Next(2))
            {
                case 0:
                    // A level-2 restriction avoids the vertical axis when Up or Down is already
                    // restricted. So a level-1 Up or Down is paired here with Right or Left.
                    string restriction1 = (this.HasRestriction("Up") || this.HasRestriction("Down")) ? "Right" : "Up";
                    Debug.Log("Add restriction " + restriction1); this.restrictions.Add(new Tuple<int, string>(2, restriction1));
                    break;
                case 1:
                    string restriction2 = (this.HasRestriction("Up") || this.HasRestriction("Down")) ? "Left" : "Down";
                    Debug.Log("Add restriction " + restriction2); this.restrictions.Add(new Tuple<int, string>(2, restriction2));
                    break;
            }
        }
        if (this.hazardCounter < this.thresholdDrunk && this.hazardCounter + step >= this.thresholdDrunk)
        {
            Debug.Log("Add restriction Drunk");
            this.StartDialog(new string[] { "Richard: I must be possessed or something, I'll stop this at once." });
            this.restrictions.Add(new Tuple<int, string>(3, "Drunk"));
        }

        // With the default thresholds the cap is 55, so a later decrease must drop by more than 5
        // to cross back below the drunk threshold.
        this.hazardCounter = Math.Min(Math.Max(Math.Max(this.thresholdMovement1, this.thresholdMovement2), this.thresholdDrunk) + 5, this.hazardCounter + step);
    }

    public void PlayInteractSFX()
    {
        this.interactSfx.Play();
    }

    public void StartDialog(string[] dialogTexts, Action callback = null)
    {
        // With no texts, nothing is queued and the callback runs immediately, so the caller's
        // follow-up still happens.
        if(dialogTexts.Length > 0)
        {
            this.bufferedActions.Add(new BufferedAction() { name = "StartDialog", stringArray = dialogTexts, callback = callback });
        }
        else if(callback != null)
        {
            callback();
        }
    }

    public void StopDialog()
    {
        this.bufferedActions.Add(new BufferedAction() { name = "StopDialog" });
    }

    /// <summary>
    /// Unlike the other minigames, pushups switch on at once rather than being queued. IsMoving is
    /// cleared so the walking animation stops.
    /// </summary>
    public void StartPushup()
    {
        this.silenced = true;
        Player.instance.animator.SetBool("IsMoving", false);
        Player.instance.Deactivate();
        TooltipController.instance.Deactivate();
        PushupMinigameController.instance.Activate();
    }

    public void StopPushup()
    {
        PushupMinigameController.instance.Deactivate();
        Player.instance.Activate();
        this.silenced = false;
    }

    public void StartCabinetMinigame()
    {
        // Only queued here: the player and cabinet switch when Update processes the action, while
        // silenced takes effect at once.
        this.bufferedActions.Add(new BufferedAction() { name = "StartCabinetMinigame" });
        this.silenced = true;
    }

    public void StopCabinetMinigame()
    {
        this.bufferedActions.Add(new BufferedAction() { name = "StopCabinetMinigame" });
        this.silenced = false;
    }

    public void StartElectricOvenMinigame()
    {
        this.silenced = true;
        this.bufferedActions.Add(new BufferedAction() { name = "StartElectricOvenMinigame" });
    }

    public void StopElectricOvenMinigame()
    {
        this.silenced = false;
        this.bufferedActions.Add(new BufferedAction() { name = "StopElectricOvenMinigame" });
    }

    public void StartConfirmExitDialogController()
    {
        // Queued like the minigames; Update deactivates the player and tooltip before showing the
        // exit dialog.
        this.bufferedActions.Add(new BufferedAction() { name = "StartConfirmExitDialogController" });
    }

    public void StopConfirmExitDialogController()
    {
        this.bufferedActions.Add(new BufferedAction() { name = "StopConfirmExitDialogController" });
    }
}
