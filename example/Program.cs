// Starts the game: loads the scene, prints its state, then runs the commands typed at the prompt,
// one a line, until quit or the end of input. PLAYERPREFS_FILE names the file of saved data.
using System;

public static class Program
{
    public static void Main()
    {
        var game = new Game(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json");
        Console.WriteLine(game.State());
        while (true)
        {
            if (!Console.IsInputRedirected) Console.Write("> ");
            string command = Console.ReadLine();
            if (command == null || command.Trim() == "quit") return;
            Console.WriteLine(game.Do(command));
        }
    }
}
