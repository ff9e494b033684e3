// The start: loads the first scene and reads the player's commands, one a line, from standard input.
using System;
using System.Globalization;
using UnityEngine;

static class Program
{
    static void Main()
    {
        Driver.Start("Movie");
        string line;
        // Loops until Driver reports a quit or standard input ends, when ReadLine returns null.
        // The quit flag is checked before each read, so a command that sets it stops the loop
        // before another line is read.
        while (!Driver.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            // Splits at the first space: "tap Canvas/Start" gives command "tap" and arg
            // "Canvas/Start". A line with no space is all command and has an empty arg.
            string command = space < 0 ? line : line.Substring(0, space), arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (command)
            {
                case "tap": Driver.Tap(arg); break;
                case "key":
                    // Key names match without regard to case. An unknown name prints every KeyCode
                    // name instead of pressing anything.
                    if (Enum.TryParse(arg, true, out KeyCode key)) Driver.Key(key);
                    else Console.WriteLine("Keys: " + string.Join(", ", Enum.GetNames(typeof(KeyCode))));
                    break;
                case "drag":
                    // The last space splits path from number, so the path may itself hold spaces:
                    // "Panel/List Item -120" gives path "Panel/List Item" and -120.
                    int last = arg.LastIndexOf(' ');
                    // InvariantCulture makes "0.5" parse with a dot whatever the machine's locale.
                    Driver.Drag(arg.Substring(0, last), float.Parse(arg.Substring(last + 1), CultureInfo.InvariantCulture));
                    break;
                case "hold":
                    int end = arg.LastIndexOf(' ');
                    Driver.Hold(arg.Substring(0, end), float.Parse(arg.Substring(end + 1), CultureInfo.InvariantCulture));
                    break;
                case "wait": Driver.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                case "screen": foreach (string shown in Driver.Screen()) Console.WriteLine(shown); break;
                case "quit": return;
                case "": break;
                default: Console.WriteLine("Commands: tap PATH, key NAME, drag PATH DX, hold PATH SECONDS, wait SECONDS, screen, quit"); break;
            }
        }
    }
}
