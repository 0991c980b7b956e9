/*
 * Runs the cabinet minigame. Activate clears the picks and their value texts and puts the selector
 * on the first option. While the minigame is active, Left and Right move the selector with
 * wraparound, and Interact either toggles the selected ingredient or, on the last option, turns
 * the picked set into a dough flag. In every exit case it then asks GameController to stop the
 * minigame. The panel, selector and options are looked up in OnEnable, so they must exist before
 * the object is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ingredients cabinet minigame. Children are found by index as in ElectricOvenController: child 0
/// is the panel, the panel's child 0 is the selector and child 1 holds the options. Each option but
/// the last is an ingredient, named by its label (child 0), with a value text (child 1) telling
/// whether it is picked; the last option is exit.
/// </summary>
public class IngredientsCabinetController : MonoBehaviour
{
    public static IngredientsCabinetController instance;
    public string[] trueDoughIngredients;
    public string[] doughIngredients;

    protected GameObject panel;
    protected GameObject selector;
    protected Transform options;
    protected bool isActive = false;
    protected int selectedOption;
    /// <summary>
    /// Picks are a set compared with SetEquals, so the order of picking does not matter.
    /// </summary>
    protected HashSet<string> pickedIngredients = new HashSet<string>();

    void OnEnable()
    {
        instance = this;
        this.panel = this.transform.GetChild(0).gameObject;
        this.selector = this.panel.transform.GetChild(0).gameObject;
        this.options = this.panel.transform.GetChild(1);
    }

    public void Activate()
    {
        this.isActive = true;
        this.panel.SetActive(true);
        this.pickedIngredients.Clear();
        // The loop stops one short to skip the last option, exit, which has no value text to
        // clear.
        for (int i = 0; i < this.options.childCount - 1; i++)
        {
            this.SetValue(i, "");
        }
        this.SelectOption(0);
    }

    public void Deactivate()
    {
        this.isActive = false;
        this.panel.SetActive(false);
    }

    protected void SelectOption(int option)
    {
        this.selectedOption = option;
        // Room.Show finds the selected option by this same 16-unit offset.
        this.selector.transform.position = this.options.GetChild(option).position + 16 * Vector3.up;
    }

    protected void SetValue(int idx, string value)
    {
        this.options.GetChild(idx).GetChild(1).GetComponent<Text>().text = value;
    }

    void Update()
    {
        if (!this.isActive)
        {
            return;
        }

        if (Input.GetButtonDown("Left"))
        {
            // Adding childCount minus 1 keeps the result non-negative. With 6 options, Left from
            // option 0 gives (0 + 5) % 6 = 5, the exit.
            this.SelectOption((this.selectedOption + this.options.childCount - 1) % this.options.childCount);
        }
        if (Input.GetButtonDown("Right"))
        {
            this.SelectOption((this.selectedOption + 1) % this.options.childCount);
        }

        if (Input.GetButtonDown("Interact"))
        {
            if (this.selectedOption < this.options.childCount - 1)
            {
                string ingredient = this.options.GetChild(this.selectedOption).GetChild(0).GetComponent<Text>().text;
                // Remove returns false when the ingredient was not picked, so a second Interact on
                // the same option unpicks it.
                if (!this.pickedIngredients.Remove(ingredient))
                {
                    this.pickedIngredients.Add(ingredient);
                }
                this.SetValue(this.selectedOption, this.pickedIngredients.Contains(ingredient) ? "picked" : "");
            }
            else
            {
                // Only an exact set counts: adding Sugar to Flour, Yeast and Salt makes the dough
                // bad. Leaving with nothing picked adds no flag at all.
                if (this.pickedIngredients.SetEquals(this.trueDoughIngredients))
                {
                    GameController.instance.AddFlag("True Dough Ingredients");
                }
                else if (this.pickedIngredients.SetEquals(this.doughIngredients))
                {
                    GameController.instance.AddFlag("Dough Ingredients");
                }
                else if (this.pickedIngredients.Count > 0)
                {
                    GameController.instance.AddFlag("Bad Dough Ingredients");
                }
                GameController.instance.StopCabinetMinigame();
            }
        }
    }
}
