using System.IO;
using System.Text;

// Runs the phones as the start does, from the host's commands; objects inside a phone are reached
// through dynamic.
public class Play
{
    readonly StringWriter log = new StringWriter();
    readonly Phones phones;

    public Play(int count) { phones = new Phones(count, log); }

    public string Log { get { return log.ToString(); } }

    public string Run(string script)
    {
        StringBuilder s = new StringBuilder();
        foreach (string line in script.Split('\n')) s.Append(phones.Run(line));
        return s.ToString();
    }

    public dynamic Find(int n, string name, string type = null) { return phones.Find(n, name, type); }

    public string Roll(int n, int face)
    {
        return Run(n + " hold Alpha" + face + "\n" + n + " click rollDiceBTN\nwait 2\n" + n + " release Alpha" + face + "\nwait 1.5");
    }

    // Puts a piece on a square of its colour's path (-1: its base) on the phone that owns it.
    public void Place(int n, string piece, int square)
    {
        dynamic p = Find(n, piece, "piece_Script");
        p.myWorldPos = (sbyte)square;
        p.transform.position = square < 0 ? p.awakePos : p.myOwner.myPath[square].position;
    }

    // Two phones in a started 2-player match, each having bet 500: phone 1 red (the master),
    // phone 2 the second colour.
    public static Play Match(string second = "blue")
    {
        Play p = new Play(2);
        p.Run(@"1 type name_IF Alice
2 type name_IF Bob
1 click continue_BTN
2 click continue_BTN
1 click Connect
2 click Connect
wait 0.2
1 click SelectBettingAmt_500
2 click SelectBettingAmt_500
1 click Join2Players
wait 1.2
1 click redBTN
wait 1.5
2 click Join2Players
wait 1.2
2 click " + second + @"BTN
wait 3");
        return p;
    }
}
