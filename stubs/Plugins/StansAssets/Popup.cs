// Stand-in for Stan's Assets' native pop-up: prints the title, the message and the numbered
// actions, and reads the choice from standard input; an empty line or no input dismisses it.
using System;
using System.Collections.Generic;

public class MNPopup
{
    public delegate void MNPopupAction();

    readonly string title, message;
    readonly List<KeyValuePair<string, MNPopupAction>> actions = new List<KeyValuePair<string, MNPopupAction>>();
    MNPopupAction dismiss;

    public MNPopup(string title, string message)
    {
        this.title = title;
        this.message = message;
    }

    public void AddAction(string title, MNPopupAction action) { actions.Add(new KeyValuePair<string, MNPopupAction>(title, action)); }

    public void AddDismissListener(MNPopupAction listener) { dismiss = listener; }

    public void Show()
    {
        Console.WriteLine("[" + title + "] " + message);
        for (int i = 0; i < actions.Count; i++) Console.WriteLine("  " + (i + 1) + ". " + actions[i].Key);
        string line = Console.In.ReadLine();
        if (int.TryParse(line, out int choice) && choice >= 1 && choice <= actions.Count) actions[choice - 1].Value();
        else if (dismiss != null) dismiss();
    }
}
