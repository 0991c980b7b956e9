// Starts the game: loads the scene, then reads a line of buttons for each step and prints what the
// screen shows, until the input ends or the game quits.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

bool quit = false;
Application.quitting += () =>
{
    quit = true;
    Console.WriteLine("The game quits.");
};
Room.Load();
Console.WriteLine("Type the buttons to hold for a step (" + string.Join(" ", Room.buttons) + "), or nothing to wait.");
Console.WriteLine(string.Join(Environment.NewLine, Room.Screen()));
string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("--");
    List<string> held = new List<string>();
    foreach (string word in line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
    {
        string button = Room.buttons.FirstOrDefault(name => name.Equals(word, StringComparison.OrdinalIgnoreCase));
        if (button == null)
        {
            Console.WriteLine("Unknown button: " + word);
        }
        else
        {
            held.Add(button);
        }
    }
    Room.Step(held.ToArray());
    if (!quit)
    {
        Console.WriteLine(string.Join(Environment.NewLine, Room.Screen()));
    }
}
