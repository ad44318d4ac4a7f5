using System;

/// <summary>
/// Starts the village and reads one command a line from standard input until it ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host host = new Host(Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            host.run(line);
        }
    }
}
