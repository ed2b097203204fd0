// The start's driver: N game instances (phones), each in its own AssemblyLoadContext that loads the
// engine, plug-in and game assemblies (and this one) from the output folder, all on one shared
// PhotonServer, which the contexts leave to the default one. Run takes one command line; after each
// command every instance runs one frame (1/30 s of game time; nothing waits for the clock).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;

public class Phones
{
    class PhoneContext : AssemblyLoadContext
    {
        readonly string folder;

        public PhoneContext(string folder) { this.folder = folder; }

        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(folder, name.Name + ".dll");
            if (name.Name == "PhotonServer" || !File.Exists(path)) return null;
            return LoadFromAssemblyPath(path);
        }
    }

    readonly PhotonServer server = new PhotonServer();
    readonly TextWriter log;
    readonly Func<string, object>[] phones;
    readonly string[] facebookNames;
    StringBuilder output = new StringBuilder();

    public bool ended;

    public Phones(int count, TextWriter log)
    {
        this.log = log;
        phones = new Func<string, object>[count];
        facebookNames = new string[count];
        for (int i = 1; i <= count; i++) phones[i - 1] = Open(i, new Dictionary<string, object>());
        Frame(0, null);
    }

    Func<string, object> Open(int number, Dictionary<string, object> prefs)
    {
        string self = typeof(Phones).Assembly.Location;
        Assembly host = new PhoneContext(Path.GetDirectoryName(self)).LoadFromAssemblyPath(self);
        Action<string> print = s => output.Append(number + " " + s + "\n");
        Action<string> write = s => log.WriteLine(number + "| " + s.Replace("\n", "\n" + number + "| "));
        return (Func<string, object>)host.GetType("Phone").GetMethod("Open").Invoke(null, new object[] { number, server, prefs, facebookNames[number - 1], print, write });
    }

    // For tests: an object (or one of its components, by type name) inside phone n.
    public dynamic Find(int n, string name, string type = null)
    {
        return phones[n - 1]("find " + name + (type == null ? "" : " " + type));
    }

    public string Run(string line)
    {
        output = new StringBuilder();
        int hash = line.IndexOf('#');
        if (hash == 0 || (hash > 0 && line[hash - 1] == ' ')) line = line.Substring(0, hash);
        line = line.Trim();
        if (line == "") return "";
        string[] w = line.Split(' ', 3);
        int n;
        if (w[0] == "quit")
        {
            ended = true;
        }
        else if (w[0] == "wait" && w.Length > 1)
        {
            int frames = (int)Math.Round(double.Parse(w[1], CultureInfo.InvariantCulture) * 30);
            for (int i = 0; i < frames; i++) Frame(0, null);
        }
        else if (int.TryParse(w[0], out n) && n >= 1 && n <= phones.Length && w.Length > 1)
        {
            if (phones[n - 1] == null)
            {
                output.Append(n + " is not running\n");
                Frame(0, null);
            }
            else if (w[1] == "restart")
            {
                Dictionary<string, object> prefs = (Dictionary<string, object>)phones[n - 1]("prefs");
                phones[n - 1]("close");
                phones[n - 1] = Open(n, prefs);
                Frame(0, null);
            }
            else
            {
                if (w[1] == "facebook") facebookNames[n - 1] = w.Length > 2 ? w[2] : null;
                Frame(n, line.Substring(w[0].Length + 1));
            }
        }
        else
        {
            output.Append("unknown command: " + line + "\n");
        }
        return output.ToString();
    }

    // One frame on every running instance; instance n does the command in its frame.
    void Frame(int n, string command)
    {
        for (int i = 1; i <= phones.Length; i++)
        {
            if (phones[i - 1] == null) continue;
            string said = (string)phones[i - 1]("frame " + (i == n ? command : ""));
            if (said != null) output.Append(said.EndsWith("\n") ? said : said + "\n");
            if ((bool)phones[i - 1]("quit?"))
            {
                phones[i - 1]("close");
                phones[i - 1] = null;
            }
        }
    }
}
