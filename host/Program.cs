// The start: `dotnet run --project host -- [N]` runs N phones (default 1) from the commands typed on
// standard input, one a line (see README); Debug output goes to standard error as "N| text".
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Phones phones = new Phones(args.Length > 0 ? int.Parse(args[0]) : 1, Console.Error);
        string line;
        while (!phones.ended && (line = Console.ReadLine()) != null)
        {
            Console.Write(phones.Run(line));
            Console.Out.Flush();
        }
    }
}
