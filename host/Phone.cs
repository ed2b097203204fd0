// One phone: runs inside its own AssemblyLoadContext with its own copy of the engine stand-in, the
// plug-in stand-ins and the game. Open builds scene 0 and hands back a function that the program
// calls with BCL values only: "frame COMMAND" runs one frame with what the person does in it and
// returns what the command prints; "quit?", "prefs", "find NAME [TYPE]" and "close" ask or end.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public static class Phone
{
    /// <summary>
    /// Sets the engine callbacks, random source, saved preferences, Facebook name and server before
    /// Scene.Build, so any script that reads them while the scene is built sees this phone's
    /// values. Each saved entry is written into Engine.prefs by key, so keys already there and
    /// absent from prefs are kept.
    /// </summary>
    public static Func<string, object> Open(int number, PhotonServer server, Dictionary<string, object> prefs, string facebookName, Action<string> print, Action<string> log)
    {
        Engine.print = print;
        Engine.log = log;
        Engine.random = new System.Random();
        foreach (KeyValuePair<string, object> e in prefs) Engine.prefs[e.Key] = e.Value;
        FB.person = facebookName;
        PhotonNetwork.server = server;
        // Network instantiation on this phone goes through Scene.Instantiate, which makes the
        // synchronisation object.
        PhotonNetwork.PrefabPool = new Scene();
        // A later load of scene index 0 builds the objects again; any other index builds nothing.
        Engine.buildScene = i => { if (i == 0) Scene.Build(); };
        // Scene.Build runs while Engine.loading is true, and FinishLoading is called only once
        // every object exists.
        Engine.loading = true;
        Scene.Build();
        Engine.FinishLoading();
        return Answer;
    }

    static object Answer(string request)
    {
        // The request is split into at most two parts, so a frame command keeps its own spaces:
        // "frame type name_IF Ann Lee" gives rest "type name_IF Ann Lee". A bare "frame" leaves
        // rest empty, and the frame then runs with no command.
        string[] w = request.Split(' ', 2);
        string rest = w.Length > 1 ? w[1] : "";
        switch (w[0])
        {
            case "frame":
                Engine.BeginFrame();
                // The command runs after BeginFrame and before Frame, so keys and mouse state it
                // sets are seen by this same frame's updates.
                string said = rest == "" ? null : Command(rest);
                Engine.Frame();
                return said;
            case "quit?":
                return Engine.quit;
            case "prefs":
                // A copy is handed back, so the caller still has the values after "close".
                return new Dictionary<string, object>(Engine.prefs);
            case "find":
                // "find NAME TYPE" also accepts inactive objects, and with a type name returns the
                // first component whose class name matches exactly, or null.
                string[] a = rest.Split(' ');
                GameObject go = Find(a[0], false);
                if (go == null || a.Length == 1) return go;
                return go.components.FirstOrDefault(c => c.GetType().Name == a[1]);
            case "close":
                PhotonNetwork.Disconnect();
                return null;
        }
        // An unknown request returns null, just as "close" does.
        return null;
    }

    /// <summary>
    /// Joins names from the root down with "/", for example "MainMenu/ShowOptions_true".
    /// </summary>
    static string Path(GameObject go)
    {
        Transform p = go.transform.parent;
        return p == null ? go.name : Path(p.gameObject) + "/" + go.name;
    }

    // NAME is an object's name or the end of its path; the first active match counts.
    static GameObject Find(string name, bool activeOnly)
    {
        // Engine.objects is walked in order; the first inactive match is kept and returned only
        // when no active match turns up and activeOnly is false.
        GameObject inactive = null;
        foreach (GameObject go in Engine.objects)
        {
            string path = Path(go);
            // The "/" prefix means "Connect" matches "MainMenu/Connect" but not an object named
            // "XConnect".
            if (path != name && !path.EndsWith("/" + name)) continue;
            if (go.activeInHierarchy) return go;
            if (inactive == null) inactive = go;
        }
        return activeOnly ? null : inactive;
    }

    static string Command(string line)
    {
        // At most three parts, so the value after "type NAME" keeps its spaces.
        string[] w = line.Split(' ', 3);
        string verb = w[0], name = w.Length > 1 ? w[1] : "", arg = w.Length > 2 ? w[2] : "";
        // These verbs take the whole rest of the line as the name, so names with spaces such as
        // "Main Camera" or "Reward Text" work.
        if (verb == "click" || verb == "tap" || verb == "show") name = line.Substring(verb.Length).Trim();
        // The lookup runs for every verb, but only the second switch below uses it.
        GameObject go = Find(name, true);
        switch (verb)
        {
            case "key":
            case "hold":
            case "release":
                KeyCode key;
                // The name must spell a KeyCode member as the enum declares it.
                if (!Enum.TryParse(name, out key)) return "refused: no key " + name;
                // "release" removes the key from held; "key" adds it to down only; "hold" adds it
                // to both down and held.
                if (verb == "release") Engine.held.Remove(key);
                else Engine.down.Add(key);
                if (verb == "hold") Engine.held.Add(key);
                return null;
            case "touch":
                // "touch X Y" takes screen coordinates in invariant culture, such as "12.5"; a
                // value that is not a number throws here.
                Engine.mousePosition = new Vector3(float.Parse(name, CultureInfo.InvariantCulture), float.Parse(arg, CultureInfo.InvariantCulture), 0);
                Engine.mouseDown = true;
                return null;
            case "facebook":
                // Substring(9) drops "facebook " so the name may contain spaces; "facebook" with
                // nothing after it sets no person.
                FB.person = name == "" ? null : line.Substring(9);
                return null;
            case "show":
                return name == "" ? Screen() : ShowOne(name);
            case "prefs":
                return Prefs(name, arg);
        }
        // Every verb below needs an active object, so a hidden button is refused rather than
        // pressed.
        if (go == null) return "refused: no active object " + name;
        switch (verb)
        {
            case "click":
                Button b = go.GetComponent<Button>();
                if (b == null) return "refused: " + name + " has no Button";
                if (!b.interactable) return "refused: " + name + " is not interactable";
                // The listeners are called directly, and only after both checks pass.
                b.onClick.Invoke();
                return null;
            case "type":
                InputField f = go.GetComponent<InputField>();
                if (f == null) return "refused: " + name + " has no InputField";
                // Setting the text and then raising onEndEdit with the same value acts like typing
                // and leaving the field.
                f.text = arg;
                f.onEndEdit.Invoke(arg);
                return null;
            case "pick":
                Dropdown d = go.GetComponent<Dropdown>();
                if (d == null) return "refused: " + name + " has no Dropdown";
                // The index is parsed but not checked here; "pick countryDropDown 1" selects the
                // second option.
                d.value = int.Parse(arg);
                return null;
            case "toggle":
                Toggle t = go.GetComponent<Toggle>();
                if (t == null) return "refused: " + name + " has no Toggle";
                // Only "on" turns the toggle on; any other value, empty included, turns it off.
                t.isOn = arg == "on";
                return null;
            case "tap":
                if (Camera.main == null) return "refused: no main camera";
                // The object's world position is projected through the main camera and the mouse
                // is pressed at that point, so the frame's raycast lands on what lies under it.
                Engine.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
                Engine.mouseDown = true;
                return null;
        }
        return "refused: no command " + verb;
    }

    /// <summary>
    /// One line per object, and the first kind found wins: a button also carries an Image, yet it
    /// is listed as a Button. Line breaks in text are escaped so each object stays on one line.
    /// </summary>
    static string Line(GameObject go)
    {
        InputField f = go.GetComponent<InputField>();
        Dropdown d = go.GetComponent<Dropdown>();
        Toggle t = go.GetComponent<Toggle>();
        Button b = go.GetComponent<Button>();
        Text x = go.GetComponent<Text>();
        Image i = go.GetComponent<Image>();
        if (f != null) return "InputField " + go.name + ": " + f.text;
        // A value outside the option list prints an empty choice rather than throwing.
        if (d != null) return "Dropdown " + go.name + ": " + (d.value < d.options.Count ? d.options[d.value].text : "");
        if (t != null) return "Toggle " + go.name + ": " + (t.isOn ? "on" : "off");
        if (b != null) return "Button " + go.name + (b.interactable ? "" : " (not interactable)");
        if (x != null) return "Text " + go.name + ": " + x.text.Replace("\n", "\\n");
        if (i != null) return "Image " + go.name + ": " + (i.sprite == null ? "none" : i.sprite.name);
        return null;
    }

    static string Screen()
    {
        StringBuilder s = new StringBuilder();
        foreach (GameObject go in Engine.objects)
        {
            // Inactive objects and objects with none of the listed components add nothing.
            string line = go.activeInHierarchy ? Line(go) : null;
            if (line != null) s.Append(line).Append('\n');
        }
        return s.ToString();
    }

    static string ShowOne(string name)
    {
        GameObject go = Find(name, false);
        if (go == null) return "no object " + name + "\n";
        string s = Line(go) == null ? "" : Line(go) + "\n";
        Image i = go.GetComponent<Image>();
        // Line hides a button's sprite behind the Button line, so it is added here; the sound
        // button first shows sound_on.
        if (go.GetComponent<Button>() != null && i != null) s += "Image " + go.name + ": " + (i.sprite == null ? "none" : i.sprite.name) + "\n";
        // The position is printed in the format Vector3 gives when turned into a string.
        return s + name + (go.activeInHierarchy ? " active" : " inactive") + " at " + go.transform.position + "\n";
    }

    // With KEY VALUE sets one (digits: int); without, prints the saved data.
    static string Prefs(string key, string value)
    {
        int n;
        if (key != "")
        {
            // "prefs PL_Money 500" and "prefs PL_Money -3" store ints, while "1.5" or " 5" stay
            // strings, because only a leading sign is allowed.
            if (int.TryParse(value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out n)) Engine.prefs[key] = n;
            else Engine.prefs[key] = value;
            return null;
        }
        StringBuilder s = new StringBuilder();
        // Keys are sorted ordinally, so the listing comes out in the same order every time.
        foreach (string k in Engine.prefs.Keys.OrderBy(k => k, StringComparer.Ordinal)) s.Append(k + " = " + Engine.prefs[k] + "\n");
        return s.ToString();
    }
}
