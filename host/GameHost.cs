/*
 * Drives the game from text. Start hooks scene loading to Scenes.Build and loads MainMenu. Each
 * Run then parses one command line and acts on the scene through Unity's UI and event interfaces
 * or through reflection. It then advances EngineLoop by as many frames as the command returns.
 * Targets are named by slash paths that Find resolves, and parse, conversion and script errors are
 * printed rather than ending the run. Stopped is the shared state: once End is called or a frame
 * sees EngineLoop.QuitRequested, Run and Frames do nothing more.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: builds each scene the game loads, runs frames and turns typed commands
/// into the player's clicks, keys and drags.
/// </summary>
public class GameHost
{
    /// <summary>
    /// Set by End or when the game asks to quit; nothing sets it back to false, and Program stops
    /// reading input once it is set.
    /// </summary>
    public bool Stopped { get; private set; }

    public void Start()
    {
        EngineLoop.Reset();
        // The handler is added before the first LoadScene, since Scenes.Build only runs from this
        // event; added after, MainMenu would load with none of its objects built.
        SceneManager.sceneLoaded += (scene, mode) => Scenes.Build(scene.name);
        SceneManager.LoadScene("MainMenu");
        // One frame is run before any input is read, as after every command.
        Frames(1);
    }

    /// <summary>Runs one command line, then one frame (frames N runs N).</summary>
    public void Run(string line)
    {
        // Blank or whitespace-only lines are neither echoed nor given a frame.
        if (Stopped || line.Trim().Length == 0) return;
        Console.WriteLine("> " + line);
        string rest = line.Trim();
        // The first token is the command word; rest keeps everything after it for Execute to
        // tokenise further.
        string command = Next(ref rest);
        int frames = 1;
        try
        {
            // frames stays 1 when Execute throws, so a failed command still advances the game by
            // one frame.
            frames = Execute(command, rest);
        }
        catch (TargetInvocationException e)
        {
            // A method run through reflection by the call command throws wrapped exceptions; the
            // inner one carries the game's message.
            Console.WriteLine("error: " + e.InnerException.Message);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
        {
            Console.WriteLine("error: " + e.Message);
        }
        // For "frames N" Execute returns N, so "frames 0" runs no frame and "frames 30" runs
        // thirty.
        Frames(frames);
    }

    public void End()
    {
        // The notice is skipped when the game already stopped itself, so input ending after a quit
        // prints only the quit message.
        if (!Stopped) Console.WriteLine("end of input");
        Stopped = true;
    }

    void Frames(int count)
    {
        // Stopped is checked before each frame, so a quit during frame 3 of "frames 10" leaves the
        // other seven unrun.
        for (int i = 0; i < count && !Stopped; i++)
        {
            try
            {
                // A loaded scene gets its first frame at once, as the engine shows it to the player.
                if (EngineLoop.Frame()) EngineLoop.Frame();
            }
            catch (Exception e)
            {
                // A frame's error is printed and the loop goes on to the next frame, so one
                // failing script does not end the run.
                Exception inner = e is TargetInvocationException t ? t.InnerException : e;
                Console.WriteLine("error: " + inner.Message);
            }
            // Checked after every frame, including one that threw.
            if (EngineLoop.QuitRequested)
            {
                Console.WriteLine("the game asked to quit");
                Stopped = true;
            }
        }
    }

    int Execute(string command, string rest)
    {
        // Each case returns how many frames Run should then advance; a parse failure here throws
        // into Run's catch.
        switch (command)
        {
            // The whole remainder is the scene name, so names with spaces need no quotes.
            case "scene": SceneManager.LoadScene(rest.Trim()); return 1;
            case "frames": return int.Parse(rest.Trim());
            case "seed": UnityEngine.Random.InitState(int.Parse(rest.Trim())); return 1;
            // Key names match KeyCode members ignoring case, e.g. "key space" gives KeyCode.Space;
            // an unknown name throws ArgumentException, which Run prints.
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest.Trim(), true)); return 1;
            case "axis":
                string axis = Next(ref rest);
                // The invariant culture makes "axis Horizontal 0.5" read 0.5 whatever the
                // machine's locale.
                Input.SetAxis(axis, float.Parse(rest.Trim(), CultureInfo.InvariantCulture));
                return 1;
            case "show":
                // With no argument every root in EngineLoop.Roots is listed; otherwise only the
                // subtree at the given path is listed.
                if (rest.Trim().Length == 0) foreach (GameObject root in EngineLoop.Roots) Show(root, 0);
                else if (Find(Next(ref rest)) is GameObject shown) Show(shown, 0);
                return 1;
        }
        // The remaining commands all begin with a target path; an unknown word is reported and
        // still gets one frame.
        if (!new[] { "call", "click", "hover", "leave", "type", "pick", "drag" }.Contains(command))
        {
            Console.WriteLine("unknown command: " + command);
            return 1;
        }
        GameObject target = Find(Next(ref rest));
        // Find has already printed which path failed.
        if (target == null) return 1;
        // text is the remainder exactly as written after the path, taken before any further token
        // is read, so type and pick see it whole.
        string text = rest.Trim();
        switch (command)
        {
            // call reads one more token as the method name; whatever follows is its single
            // argument, or there is none when it is empty.
            case "call": Call(target, Next(ref rest), rest.Trim()); break;
            case "click": Click(target); break;
            case "hover": Pointer<IPointerEnterHandler>(target, h => h.OnPointerEnter(Data(target)), "OnMouseOver"); break;
            case "leave": Pointer<IPointerExitHandler>(target, h => h.OnPointerExit(Data(target)), "OnMouseExit"); break;
            case "type":
                // An InputField is preferred to a plain Text on the same object.
                if (target.GetComponent<InputField>() is InputField field) field.text = text;
                else if (target.GetComponent<Text>() is Text label) label.text = text;
                else Console.WriteLine("nothing to type into at " + target.name);
                break;
            case "pick":
                Dropdown dropdown = target.GetComponent<Dropdown>();
                // Options are matched by exact text and the first match wins; value is the option
                // index, so "pick games Quiz" with options Math, Quiz sets 1.
                int index = dropdown == null ? -1 : dropdown.options.FindIndex(o => o.text == text);
                if (index < 0) Console.WriteLine("no option " + text);
                else dropdown.value = index;
                break;
            case "drag":
                // drag reads a second path, the object to drop onto.
                GameObject onto = Find(Next(ref rest));
                if (onto != null) Drag(target, onto);
                break;
        }
        return 1;
    }

    /// <summary>
    /// Cuts the next token off rest: a quoted token runs to its closing quote and may hold spaces,
    /// an unquoted one ends at the next space. For rest = "Play Button" now it returns Play Button
    /// and leaves " now". An unclosed quote takes everything to the end, so "ab gives ab and leaves
    /// rest empty.
    /// </summary>
    static string Next(ref string rest)
    {
        rest = rest.TrimStart();
        int end;
        string token;
        if (rest.StartsWith("\""))
        {
            end = rest.IndexOf('"', 1);
            if (end < 0) end = rest.Length;
            token = rest.Substring(1, end - 1);
            // Steps past the closing quote, but never past the end when no closing quote was
            // found.
            end = Math.Min(end + 1, rest.Length);
        }
        else
        {
            end = rest.IndexOf(' ');
            if (end < 0) end = rest.Length;
            token = rest.Substring(0, end);
        }
        rest = rest.Substring(end);
        return token;
    }

    /// <summary>Names joined by '/': the first as GameObject.Find finds it, then children; #N is child N, =TEXT the child that shows TEXT.</summary>
    public static GameObject Find(string path)
    {
        // The first segment is looked up scene-wide with GameObject.Find, each later one only
        // among the current object's children.
        string[] parts = path.Split('/');
        GameObject current = GameObject.Find(parts[0]);
        for (int i = 1; i < parts.Length && current != null; i++)
        {
            string part = parts[i];
            // Children are listed in transform order, which is the order #N counts in.
            var children = current.transform.Cast<Transform>().ToList();
            Transform next;
            // #N takes child N counted from 0; an index past the last child gives null and ends
            // the walk.
            if (part.StartsWith("#") && int.TryParse(part.Substring(1), out int n)) next = n < children.Count ? children[n] : null;
            else if (part.StartsWith("=")) next = children.FirstOrDefault(c => Shows(c, part.Substring(1)));
            else next = current.transform.Find(part);
            // A missing segment makes current null, which also stops the loop.
            current = next == null ? null : next.gameObject;
        }
        // Every miss is reported here, so callers just return on null.
        if (current == null) Console.WriteLine("nothing found at " + path);
        return current;
    }

    /// <summary>
    /// Searches the whole subtree depth-first, so a button whose caption sits in a grandchild still
    /// matches.
    /// </summary>
    static bool Shows(Transform t, string text)
    {
        Text own = t.GetComponent<Text>();
        if (own != null && Plain(own.text) == text) return true;
        return t.Cast<Transform>().Any(c => Shows(c, text));
    }

    /// <summary>
    /// Strips rich-text tags and surrounding spaces, so "&lt;b&gt;Play&lt;/b&gt; " becomes "Play";
    /// a null text counts as empty.
    /// </summary>
    static string Plain(string text) { return Regex.Replace(text ?? "", "<[^>]+>", "").Trim(); }

    /// <summary>
    /// Looks for a public method with the given name that takes no parameters when arg is empty and
    /// exactly one otherwise. It searches the GameObject first, then each component in order,
    /// invokes the first match and stops. The argument string is converted to that parameter's
    /// type, so "3" passed to an int parameter gives 3.
    /// </summary>
    static void Call(GameObject target, string method, string arg)
    {
        int count = arg.Length == 0 ? 0 : 1;
        foreach (object holder in new object[] { target }.Concat(target.GetComponents<Component>()))
        {
            MethodInfo m = holder.GetType().GetMethods()
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == count);
            if (m == null) continue;
            object[] args = count == 0 ? new object[0]
                : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            // An exception thrown by the method comes out as TargetInvocationException, which Run
            // unwraps.
            m.Invoke(holder, args);
            return;
        }
        Console.WriteLine("no method " + method + " on " + target.name);
    }

    static void Click(GameObject target)
    {
        Button button = target.GetComponent<Button>();
        if (button != null)
        {
            // A disabled or inactive button refuses the click, and its listeners do not run.
            if (!button.interactable || !button.isActiveAndEnabled)
            {
                Console.WriteLine(target.name + " is not interactable");
                return;
            }
            // The button becomes EventSystem's selected object before its onClick listeners run.
            EventSystem.current.SetSelectedGameObject(target);
            button.onClick.Invoke();
            return;
        }
        // Objects without a Button get pointer-down handlers and the OnMouseDown message instead.
        Pointer<IPointerDownHandler>(target, h => h.OnPointerDown(Data(target)), "OnMouseDown");
    }

    static PointerEventData Data(GameObject at)
    {
        // The pointer is placed at the target's transform position.
        return new PointerEventData(EventSystem.current) { position = at.transform.position };
    }

    static void Pointer<T>(GameObject target, Action<T> send, string message)
    {
        // Only handlers that are enabled Behaviours on active objects receive the event; the
        // message is sent whether or not any handler did.
        foreach (T handler in target.GetComponents<T>().ToList())
            if (handler is Behaviour b && b.isActiveAndEnabled) send(handler);
        EngineLoop.SendToObject(target, message);
    }

    /// <summary>The nearest object at or above the given one with an enabled handler of type T.</summary>
    static GameObject Handler<T>(GameObject at)
    {
        // Walks up through the parents, as EventSystem does, so dragging a child Text reaches the
        // draggable object that holds it.
        for (Transform t = at.transform; t != null; t = t.parent)
            if (t.GetComponents<T>().Any(h => h is Behaviour b && b.isActiveAndEnabled)) return t.gameObject;
        return null;
    }

    /// <summary>
    /// Replays one drag on the nearest draggable object as begin, drag, drop, end, with the pointer
    /// at onto's position. Drop goes to the nearest IDropHandler at or above onto and is skipped
    /// when there is none, but end-drag still runs.
    /// </summary>
    static void Drag(GameObject item, GameObject onto)
    {
        GameObject dragged = Handler<IDragHandler>(item);
        if (dragged == null)
        {
            Console.WriteLine(item.name + " cannot be dragged");
            return;
        }
        var data = new PointerEventData(EventSystem.current) { pointerDrag = dragged, position = onto.transform.position };
        foreach (IBeginDragHandler h in dragged.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
        foreach (IDragHandler h in dragged.GetComponents<IDragHandler>()) h.OnDrag(data);
        GameObject drop = Handler<IDropHandler>(onto);
        if (drop != null) foreach (IDropHandler h in drop.GetComponents<IDropHandler>()) h.OnDrop(data);
        foreach (IEndDragHandler h in dragged.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
    }

    static void Show(GameObject go, int depth)
    {
        // An inactive object is skipped with its whole subtree, so only what the player can see is
        // listed.
        if (!go.activeInHierarchy) return;
        // Indents two spaces per level of depth.
        string line = new string(' ', depth * 2) + go.name;
        if (go.GetComponent<Text>() is Text text && !string.IsNullOrEmpty(text.text)) line += ": " + text.text;
        if (go.GetComponent<Button>() is Button button && !button.interactable) line += " (not interactable)";
        Console.WriteLine(line);
        foreach (Transform child in go.transform) Show(child.gameObject, depth + 1);
    }
}
