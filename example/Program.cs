// Starts the game at 01Main, or at the scene named as the argument, and reads host commands from
// standard input, one a line.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "01Main", "PlayerPrefs.txt");
        string line;
        while ((line = Console.ReadLine()) != null) Host.Do(line);
    }
}
