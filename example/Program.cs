using System;
using System.Globalization;
using UnityEngine;

// Starts the game at scene 0, then reads a line at a time: "NAME [ARG]" clicks the button that
// calls NAME, "wait SECONDS" lets that much time pass. What is on screen is printed after each
// line, and during a wait after each second in which it changed.
Host.Start();
string shown = Host.Screen();
Console.WriteLine(shown);
for (string line; (line = Console.ReadLine()) != null;)
{
    var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    Console.WriteLine("> " + line);
    if (words[0] == "wait")
    {
        for (float left = float.Parse(words[1], CultureInfo.InvariantCulture); left > 0; left--)
        {
            Engine.Run(Math.Min(1, left));
            if (Host.Screen() != shown)
            {
                Console.WriteLine(shown = Host.Screen());
            }
        }
    }
    else
    {
        Host.Click(words[0], words.Length > 1 ? words[1] : null);
        Console.WriteLine(shown = Host.Screen());
    }
}
