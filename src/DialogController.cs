using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a dialog one line at a time; Interact shows the next. Dialogs that come due while one is
/// open wait their turn, and each callback runs when its own dialog ends.
/// </summary>
public class DialogController : MonoBehaviour
{
    public static DialogController instance;
    public GameObject panel;
    public Text text;

    protected Queue<Tuple<string[], Action>> dialogs = new Queue<Tuple<string[], Action>>();
    protected int line;

    void OnEnable()
    {
        DialogController.instance = this;
    }

    public bool IsOpen()
    {
        return this.dialogs.Count > 0;
    }

    public void Activate(string[] texts, Action callback)
    {
        this.dialogs.Enqueue(new Tuple<string[], Action>(texts, callback));
        if (this.dialogs.Count == 1)
        {
            this.ShowLine(0);
        }
    }

    public void Deactivate()
    {
        Action callback = this.dialogs.Dequeue().Item2;
        if (this.dialogs.Count > 0)
        {
            this.ShowLine(0);
        }
        else
        {
            this.panel.SetActive(false);
        }
        if (callback != null)
        {
            callback();
        }
    }

    protected void ShowLine(int line)
    {
        this.line = line;
        this.panel.SetActive(true);
        this.text.text = this.dialogs.Peek().Item1[line];
    }

    void Update()
    {
        if (!this.IsOpen() || !Input.GetButtonDown("Interact"))
        {
            return;
        }
        if (this.line + 1 < this.dialogs.Peek().Item1.Length)
        {
            this.ShowLine(this.line + 1);
        }
        else
        {
            GameController.instance.StopDialog();
        }
    }
}
