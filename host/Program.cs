using System;

/// <summary>
/// The start of the program: `[--data DIR] [--ai]`, then one command a line from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string dataDir = null;
        bool ai = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length)
                dataDir = args[++i];
            else if (args[i] == "--ai")
                ai = true;
            else
                Console.WriteLine("Unknown argument: " + args[i]);
        }

        Host.Boot(dataDir, ai);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Host.Command(line);
        }
    }
}
