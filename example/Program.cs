using System;

/// <summary>
/// Starts the Boss2 level and carries out the commands read on standard input, one a line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Level level = new Level();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            level.Command(line);
        }
    }
}
