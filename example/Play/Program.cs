using System;

// Starts the game on the title screen and runs one command a line from standard input.
public static class Program
{
    public static void Main()
    {
        Host.Start(null);
        string line;
        while (!UnityEngine.EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!Host.Run(line))
            {
                break;
            }
        }
    }
}
