/*
 * Runs the oven minigame panel, where the player picks rest time, temperature and bake time with
 * the directional buttons, then bakes or exits. GameController opens and closes it by calling
 * Activate and Deactivate from its buffered actions. Update reads input, checks the settings
 * against two fixed recipes and the dough flags, and plays a countdown on the panel. At the end it
 * swaps the dough flag for a bread flag and reveals a matching object. The oven hum fades toward
 * its playing or silenced level every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ElectricOvenController : MonoBehaviour
{
    /// <summary>
    /// Set on enable so GameController can reach the oven; a later enabled oven replaces it.
    /// </summary>
    public static ElectricOvenController instance;
    /// <summary>
    /// Index 0 is revealed for true bread and index 1 for ordinary bread, so both slots must be
    /// filled.
    /// </summary>
    public GameObject[] objectsToActivateWhenFlagIsAcquired;

    protected GameObject panel;
    protected GameObject selector;
    protected Transform options;
    protected bool isActive = false;
    protected bool silenced = false;
    protected AudioSource audioSource;
    protected bool isBaking = false;
    protected int selectedOption;

    /// <summary>
    /// These hold the values the player chose. The animation fields below are working copies that
    /// count toward their target during baking.
    /// </summary>
    protected int restTime;
    protected int temperature;
    protected int bakeTime;
    protected float animationRestTime;
    protected float animationTemperature;
    protected float animationBakeTime;

    void OnEnable()
    {
        instance = this;
        this.isBaking = false;
        this.audioSource = this.GetComponent<AudioSource>();
        // Expects the panel as child 0, with the selector as the panel's child 0 and the option
        // row as its child 1. Each option's child 1 carries the Text that SetValue writes.
        this.panel = this.transform.GetChild(0).gameObject;
        this.selector = this.panel.transform.GetChild(0).gameObject;
        this.options = this.panel.transform.GetChild(1);
    }

    public void Activate()
    {
        this.isActive = true;
        this.silenced = false;
        this.panel.SetActive(true);
        // Each opening resets the settings to 0m, 293K and 0m. The hum starts at zero volume so
        // that Update fades it in.
        this.SetValue(0, (restTime = 0) + "m");
        this.SetValue(1, (temperature = 293) + "K");
        this.SetValue(2, (bakeTime = 0) + "m");
        this.SelectOption(0);
        this.audioSource.volume = 0;
        this.audioSource.Play();
    }

    public void Deactivate()
    {
        this.isActive = false;
        this.panel.SetActive(false);
        this.silenced = true;
    }

    protected void SelectOption(int option)
    {
        this.selectedOption = option;
        Transform child = this.options.GetChild(this.selectedOption);
        this.selector.transform.position = child.position + 16 * Vector3.up;
    }

    protected void SetValue(int idx, string value)
    {
        this.options.GetChild(idx).GetChild(1).GetComponent<Text>().text = value;
    }

    void Update()
    {
        // Runs before the isActive check so fades continue after Deactivate. Each frame moves 5%
        // of the remaining distance toward 0.5 or 0.
        this.audioSource.volume = Mathf.Lerp(this.audioSource.volume, this.silenced ? 0.0f : 0.50f, 0.05f);

        if(!this.isActive)
        {
            return;
        }

        if(this.isBaking)
        {
            // The phases run one after another. Rest counts down at 10 per second, then
            // temperature rises from 293 at 20 per second, then bake time counts down at 10 per
            // second. For the 60/453/40 recipe that is 6 s, 8 s and 4 s.
            if (this.animationRestTime > 0)
            {
                this.animationRestTime = Math.Max(0, this.animationRestTime - 10.0f * Time.deltaTime);
                this.SetValue(0, (int)this.animationRestTime + "m");
            }
            else if (this.animationTemperature < this.temperature)
            {
                this.animationTemperature = Math.Min(this.temperature, this.animationTemperature + 20.0f * Time.deltaTime);
                this.SetValue(1, (int)this.animationTemperature + "K");
            }
            else if (this.animationBakeTime > 0)
            {
                this.animationBakeTime = Math.Max(0, this.animationBakeTime - 10.0f * Time.deltaTime);
                this.SetValue(2, (int)this.animationBakeTime + "m");
            }
            else
            {
                this.isBaking = false;
                GameController.instance.StopElectricOvenMinigame();

                // Recomputed from the player's settings, which cannot change while baking because
                // input handling is skipped.
                bool isDough = restTime == 60 && temperature == 453 && bakeTime == 40;
                bool isTrueDough = restTime == 40 && temperature == 523 && bakeTime == 20;

                // True bread needs both the true recipe and the true dough. Any other accepted
                // mix, such as the true recipe with plain dough, gives ordinary bread and clears
                // both dough flags.
                if(isTrueDough && GameController.instance.HasFlag("True Dough"))
                {
                    GameController.instance.StartDialog(new string[] {
                        "These loafs look perfect."
                    }, delegate () {
                        GameController.instance.ResetHazardCounter();
                    });
                    GameController.instance.RemoveFlag("True Dough");
                    GameController.instance.AddFlag("True Bread");
                    this.objectsToActivateWhenFlagIsAcquired[0].SetActive(true);
                }
                else if((isDough || isTrueDough) && (GameController.instance.HasFlag("Dough") || GameController.instance.HasFlag("True Dough")))
                {
                    GameController.instance.StartDialog(new string[] {
                        "The bread looks great."
                    }, delegate() {
                        GameController.instance.ResetHazardCounter();
                    });
                    GameController.instance.RemoveFlag("True Dough");
                    GameController.instance.RemoveFlag("Dough");
                    GameController.instance.AddFlag("Bread");
                    this.objectsToActivateWhenFlagIsAcquired[1].SetActive(true);
                }
            }
            return;
        }

        // change option
        if(Input.GetButtonDown("Left"))
        {
            // Adding childCount - 1 instead of subtracting 1 keeps the modulo non-negative: with 5
            // options, pressing left from 0 gives 4.
            this.SelectOption((this.selectedOption + this.options.childCount - 1) % this.options.childCount);
        }
        if (Input.GetButtonDown("Right"))
        {
            this.SelectOption((this.selectedOption + 1) % this.options.childCount);
        }

        // change value
        if (Input.GetButtonDown("Up"))
        {
            switch(this.selectedOption)
            {
                case 0: this.SetValue(0, (restTime = restTime + 10) + "m"); break;
                case 1: this.SetValue(1, (temperature = temperature + 10) + "K"); break;
                case 2: this.SetValue(2, (bakeTime = bakeTime + 10) + "m"); break;
            }
        }
        if (Input.GetButtonDown("Down"))
        {
            switch (this.selectedOption)
            {
                // Down clamps each value at 0.
                case 0: this.SetValue(0, (restTime = Math.Max(0, restTime - 10)) + "m"); break;
                case 1: this.SetValue(1, (temperature = Math.Max(0, temperature - 10)) + "K"); break;
                case 2: this.SetValue(2, (bakeTime = Math.Max(0, bakeTime - 10)) + "m"); break;
            }
        }

        // bake or exit
        if (Input.GetButtonDown("Interact"))
        {
            // Option 3 is bake and option 4 exits. Baking starts only when the settings match
            // 60m/453K/40m or 40m/523K/20m and a dough flag is held.
            if (this.selectedOption == 3)
            {
                bool isDough = restTime == 60 && temperature == 453 && bakeTime == 40;
                bool isTrueDough = restTime == 40 && temperature == 523 && bakeTime == 20;

                if ((isDough || isTrueDough) && (GameController.instance.HasFlag("Dough") || GameController.instance.HasFlag("True Dough")))
                {
                    this.isBaking = true;
                    this.SetValue(0, (int)(this.animationRestTime = this.restTime) + "m");
                    this.SetValue(1, (int)(this.animationTemperature = 293) + "K");
                    this.SetValue(2, (int)(this.animationBakeTime = this.bakeTime) + "m");
                }
                else
                {
                    // Clearing isActive blocks input while the refusal dialog shows; its callback
                    // hands control back.
                    this.isActive = false;
                    GameController.instance.StartDialog(new string[] {
                        "It feels like Richard disagrees with these settings."
                    },
                    delegate
                    {
                        this.isActive = true;
                    });
                }
            }
            else
            if (this.selectedOption == 4)
            {
                GameController.instance.StopElectricOvenMinigame();
            }
        }
    }
}
