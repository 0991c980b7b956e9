/*
 * Runs the pushup minigame. Activate shows the panel, resets the count and draws a random key from
 * GameController's shared random. Each frame, the first of the four keys pressed either adds a rep
 * and draws a new key, or resets the count if it is the wrong key. The slider shows reps done as a
 * share of repetitions. The rep that completes the set lowers the hazard counter by repetitions
 * and asks GameController to stop the minigame.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pushup minigame: each press of the key shown is a rep, any other of the four keys starts the
/// reps over. The full set lowers the hazard counter by its size.
/// </summary>
public class PushupMinigameController : MonoBehaviour
{
    public static PushupMinigameController instance;
    public GameObject panel;
    public Text keyText;
    public Slider slider;
    public int repetitions = 10;

    protected readonly string[] keys = { "Up", "Down", "Left", "Right" };
    protected bool isActive = false;
    protected int repetitionsDone;
    protected string key;

    void OnEnable()
    {
        PushupMinigameController.instance = this;
    }

    public void Activate()
    {
        this.isActive = true;
        this.panel.SetActive(true);
        this.SetRepetitionsDone(0);
        this.NextKey();
    }

    public void Deactivate()
    {
        this.isActive = false;
        this.panel.SetActive(false);
    }

    protected void SetRepetitionsDone(int repetitionsDone)
    {
        this.repetitionsDone = repetitionsDone;
        // The float cast matters: 3 reps of 10 gives 0.3, where integer division would give 0.
        this.slider.SetPercentage((float)repetitionsDone / this.repetitions);
    }

    protected void NextKey()
    {
        // A new key can repeat the one just done.
        this.key = this.keys[GameController.instance.random.Next(this.keys.Length)];
        this.keyText.text = this.key;
    }

    void Update()
    {
        if (!this.isActive)
        {
            return;
        }
        foreach (string key in this.keys)
        {
            if (!Input.GetButtonDown(key))
            {
                continue;
            }
            if (key != this.key)
            {
                this.SetRepetitionsDone(0);
            }
            else
            {
                this.SetRepetitionsDone(this.repetitionsDone + 1);
                this.NextKey();
                if (this.repetitionsDone >= this.repetitions)
                {
                    GameController.instance.DecreaseHazardCounter(this.repetitions);
                    GameController.instance.StopPushup();
                }
            }
            // Only one pressed key counts per frame; when several are pressed, the earliest in
            // keys order is the one that counts.
            break;
        }
    }
}
