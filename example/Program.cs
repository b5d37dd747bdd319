using System;

/// <summary>
/// Starts the named scene (Menu when none is named) and runs the commands read from standard input,
/// printing the screen after each.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Commands.Start(args.Length > 0 ? args[0] : "Menu");
        Console.WriteLine(Commands.Show());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string message = Commands.Run(line);
            Console.WriteLine(message ?? Commands.Show());
        }
    }
}
