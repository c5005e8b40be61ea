// The start: plays Unity's part for the game's scripts. It builds the first scene (the UI root with UISystem, then
// GameClient, HttpClient and Loom), runs frames until nothing is pending, then runs commands, one a line, from a file
// or standard input: layer, box, click, call, set, dump, quit (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using LitJson;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Stands in for the engine: it builds the scene, reads text commands, runs them by reflection, and
/// prints what they cause.
/// </summary>
public static class Host
{
    /// <summary>
    /// Every path given to a command is looked up below this object, so it starts under "UI Root".
    /// </summary>
    public static GameObject Root;
    /// <summary>
    /// Every line of output goes through this delegate, so replacing it redirects all of it.
    /// </summary>
    public static Action<string> Print = Console.WriteLine;

    public static void Main(string[] args)
    {
        Scene(null);
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        // The loop ends at end of input or at a line that is "quit" after trimming, and that line
        // is never run or echoed.
        for (string line = input.ReadLine(); line != null && line.Trim() != "quit"; line = input.ReadLine())
        {
            Run(line);
        }
    }

    /// <summary>Builds the first scene; configure sets the inspector values of GameClient before its Start.</summary>
    public static void Scene(Action<GameClient> configure)
    {
        EngineLoop.Reset();
        Resources.PrefabLoader = Prefabs.Load;
        Root = new GameObject("UI Root");
        Root.AddComponent<UISystem>();
        GameObject client = new GameObject("GameClient");
        GameClient gameClient = client.AddComponent<GameClient>();
        client.AddComponent<HttpClient>();
        client.AddComponent<Loom>();
        // This runs before the first RunUntilIdle, so the values are already on the component when
        // the loop first runs it.
        if (configure != null)
        {
            configure(gameClient);
        }
        EngineLoop.RunUntilIdle();
    }

    public static void Run(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with # are comments: nothing is echoed and no frames are
        // run.
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return;
        }
        Print("> " + line);
        List<string> words = Split(line);
        // The text after the first word is kept unsplit for layer, box and dump. For example, "box
        // CommonWindows/Alpha_MsgBox" gives rest = "CommonWindows/Alpha_MsgBox".
        string rest = words.Count > 1 ? line.Substring(words[0].Length).Trim() : string.Empty;
        try
        {
            // A command that is short of words, such as "call" alone, throws when it indexes
            // words, and the catch prints that error.
            switch (words[0])
            {
                case "layer":
                    UISystem.Instance.CreateLayer(rest);
                    break;
                case "box":
                    UISystem.Instance.CreateMessageBox(rest, null);
                    break;
                case "click":
                    Click(words);
                    break;
                case "call":
                    Call(words[1], words.Skip(2).ToList());
                    break;
                case "set":
                    Set(words[1], words[2]);
                    break;
                case "dump":
                    Dump(words.Count > 1 ? Find(rest).transform : Root.transform, 0);
                    break;
                default:
                    Print("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            // Methods invoked by reflection wrap what they throw in TargetInvocationException, so
            // one level is unwrapped to show the game's own exception.
            Exception inner = e is TargetInvocationException ? e.InnerException : e;
            Print("Error: " + inner.GetType().Name + ": " + inner.Message);
        }
        // Frames run after every command, including a failed one, so any requests or boxes it
        // started finish before the next line.
        EngineLoop.RunUntilIdle();
    }

    static GameObject Find(string path)
    {
        Transform t = Root.transform.Find(path);
        if (t == null)
        {
            throw new ArgumentException("no object " + path);
        }
        return t.gameObject;
    }

    static void Click(List<string> words)
    {
        GameObject go = Find(words[1]);
        // Without a method word the message is OnClick, which SendMessage delivers to every
        // component on the object.
        string method = words.Count > 2 ? words[2] : "OnClick";
        if (words.Count > 3)
        {
            int number;
            // A fourth word that parses as an int is sent as an int; otherwise it is sent as a
            // string. For example, 5 sends the int 5, and "\"5\"" fails the parse and is sent as
            // the string "5".
            object arg = int.TryParse(words[3], out number) ? (object)number : Unquote(words[3]);
            go.SendMessage(method, arg);
        }
        else
        {
            go.SendMessage(method);
        }
    }

    /// <summary>The type named, its static Instance, else the first live component of it.</summary>
    static Type Target(string name, out object target)
    {
        // Only the assembly of UISystem is searched. Nested types are written with a dot, so
        // ChatCenter+Chat is named "ChatCenter.Chat".
        Type type = typeof(UISystem).Assembly.GetTypes().FirstOrDefault(t => t.FullName.Replace('+', '.') == name);
        if (type == null)
        {
            throw new ArgumentException("no type " + name);
        }
        // FlattenHierarchy also finds a public static Instance property declared on a base class
        // such as Singleton<CardDataBase>. A property is preferred to a field.
        PropertyInfo instance = type.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
        FieldInfo instanceField = type.GetField("Instance", BindingFlags.Static | BindingFlags.Public);
        target = instance != null ? instance.GetValue(null) : instanceField != null ? instanceField.GetValue(null) : null;
        if (target == null && typeof(Component).IsAssignableFrom(type))
        {
            // Components without an Instance fall back to the first live object of their type.
            // Other types keep a null target, which is enough for static members.
            target = Object.FindObjectOfType(type);
        }
        return type;
    }

    static void Call(string what, List<string> args)
    {
        // The split is at the last dot, so "ChatUI.WisperToTarget" gives type "ChatUI" and member
        // "WisperToTarget". A name with no dot gives -1, and Substring then throws.
        int dot = what.LastIndexOf('.');
        object target;
        Type type = Target(what.Substring(0, dot), out target);
        string name = what.Substring(dot + 1);
        // Delegate parameters take no word, so the first overload whose non-delegate parameter
        // count equals the word count is used.
        MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(m => m.Name == name && m.GetParameters().Count(p => !typeof(Delegate).IsAssignableFrom(p.ParameterType)) == args.Count);
        if (method == null)
        {
            throw new ArgumentException("no method " + what + " taking " + args.Count + " arguments");
        }
        if (!method.IsStatic && target == null)
        {
            throw new ArgumentException("no live " + type.Name);
        }
        // next advances only for non-delegate parameters, in parameter order. For "call
        // BattleGround.StartFreeBattle 10002", x gets a reporter and uid gets "10002".
        int next = 0;
        object[] values = method.GetParameters().Select(p => typeof(Delegate).IsAssignableFrom(p.ParameterType)
            ? Reporter(p.ParameterType, p.Name) : Convert(args[next++], p.ParameterType)).ToArray();
        object result = method.Invoke(method.IsStatic ? null : target, values);
        if (method.ReturnType != typeof(void))
        {
            // The result is printed through its ToString; void methods print nothing.
            Print("=> " + result);
        }
    }

    static void Set(string what, string value)
    {
        int dot = what.LastIndexOf('.');
        object target;
        Type type = Target(what.Substring(0, dot), out target);
        string name = what.Substring(dot + 1);
        BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
        // A public field is tried first, then a public property; a static member works with a null
        // target.
        FieldInfo field = type.GetField(name, flags);
        if (field != null)
        {
            field.SetValue(target, Convert(value, field.FieldType));
            return;
        }
        PropertyInfo property = type.GetProperty(name, flags);
        property.SetValue(target, Convert(value, property.PropertyType));
    }

    /// <summary>A delegate that prints what it is called with.</summary>
    static Delegate Reporter(Type type, string name)
    {
        // The lambda's parameters copy the delegate's Invoke signature, so it can be compiled as
        // that delegate type.
        ParameterExpression[] parameters = type.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
        Expression args = Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object))));
        MethodInfo report = typeof(Host).GetMethod("Report", BindingFlags.Static | BindingFlags.NonPublic);
        // When called, the delegate boxes its arguments and passes them to Report under the
        // parameter's name. For example, a MessageBoxCallback x called with 1 prints "x(1)".
        return Expression.Lambda(type, Expression.Call(report, Expression.Constant(name), args), parameters).Compile();
    }

    static void Report(string name, object[] args)
    {
        // GameObjects print as their name, and other values print through ToString.
        Print(name + "(" + string.Join(", ", args.Select(a => a is GameObject ? ((GameObject)a).name : a)) + ")");
    }

    static object Convert(string word, Type type)
    {
        // The bare word null gives null for every type. The string "null" must therefore be
        // quoted: "\"null\"" is not equal to null and unquotes to "null".
        if (word == "null")
        {
            return null;
        }
        if (type == typeof(string))
        {
            return Unquote(word);
        }
        if (type == typeof(string[]))
        {
            // A quoted word becomes a single element. An unquoted word is split at commas, so a,b
            // gives { "a", "b" }.
            return word.StartsWith("\"") ? new[] { Unquote(word) } : word.Split(',');
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, word);
        }
        if (type.IsPrimitive)
        {
            // The invariant culture makes 0.5 parse with a dot whatever the machine's locale is.
            return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
        }
        if (type == typeof(JsonData))
        {
            return JsonMapper.ToObject(word);
        }
        // A GameObject argument is written as its path under Root.
        if (type == typeof(GameObject))
        {
            return Find(word);
        }
        // Any other type goes through LitJson's generic ToObject<T>(string), picked by reflection.
        // For example, a JSON object becomes a ChatCenter.Chat.
        MethodInfo toObject = typeof(JsonMapper).GetMethods().First(m => m.Name == "ToObject" && m.IsGenericMethod && m.GetParameters()[0].ParameterType == typeof(string));
        return toObject.MakeGenericMethod(type).Invoke(null, new object[] { word });
    }

    static string Unquote(string word)
    {
        // A quoted word is read as a JSON string literal, so escapes such as \" and \n decode.
        // Unquoted words come back as they are.
        return word.StartsWith("\"") ? System.Text.Json.JsonSerializer.Deserialize<string>(word) : word;
    }

    /// <summary>Words split at spaces; "quoted text" and JSON text stay whole.</summary>
    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        for (int i = 0; i < line.Length;)
        {
            if (line[i] == ' ')
            {
                i++;
                continue;
            }
            // A word runs to the next space that is outside quotes and outside brackets. For
            // example, 1 "A B" {"a": 1} gives three words.
            int start = i, depth = 0;
            bool quoted = false;
            for (; i < line.Length && (quoted || depth > 0 || line[i] != ' '); i++)
            {
                char c = line[i];
                if (quoted && c == '\\')
                {
                    // Inside quotes, a backslash skips the next character, so \" does not end the
                    // quote.
                    i++;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (!quoted && (c == '{' || c == '['))
                {
                    depth++;
                }
                else if (!quoted && (c == '}' || c == ']'))
                {
                    depth--;
                }
            }
            // Math.Min is needed because skipping the character after a backslash at the very end
            // can leave i past the end of the line.
            words.Add(line.Substring(start, Math.Min(i, line.Length) - start));
        }
        return words;
    }

    /// <summary>The tree, one object a line: name, "(inactive)", position when not zero, and what each widget shows.
    /// The children of an inactive object are not shown.</summary>
    static void Dump(Transform t, int depth)
    {
        // Each level of depth indents by two spaces.
        StringBuilder line = new StringBuilder(new string(' ', depth * 2) + t.name);
        if (!t.gameObject.activeSelf)
        {
            line.Append(" (inactive)");
        }
        Vector3 p = t.localPosition;
        // Only x and y are checked, so a position that differs only in z is not shown.
        if (p.x != 0 || p.y != 0)
        {
            line.Append(" @" + p);
        }
        foreach (Component c in t.gameObject.GetComponents())
        {
            if (c is UILabel)
            {
                UILabel label = (UILabel)c;
                // The colour is appended only when it is not white.
                line.Append(" label \"" + label.text + "\"" + (label.color.Equals(Color.white) ? string.Empty : " " + label.color));
            }
            else if (c is UISprite)
            {
                UISprite sprite = (UISprite)c;
                // The fill is appended only when it is not 1, the full sprite.
                line.Append(" sprite \"" + sprite.spriteName + "\"" + (sprite.fillAmount == 1f ? string.Empty : " fill " + sprite.fillAmount));
            }
            else if (c is UITexture)
            {
                Texture texture = ((UITexture)c).mainTexture;
                line.Append(" texture \"" + (texture == null ? null : texture.name) + "\"");
            }
            else if (c is UIInput)
            {
                line.Append(" input \"" + ((UIInput)c).value + "\"");
            }
            else if (c is NGUIHTML)
            {
                NGUIHTML html = (NGUIHTML)c;
                line.Append(" html \"" + html.html + "\" " + html.m_FontColor);
            }
        }
        Print(line.ToString());
        if (t.gameObject.activeSelf)
        {
            foreach (Transform child in t)
            {
                Dump(child, depth + 1);
            }
        }
    }
}
