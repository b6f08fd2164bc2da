using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;

/// <summary>
/// A player at the host: starts the game in a data folder of its own, types commands and reads what
/// the game prints.
/// </summary>
public sealed class Play : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    public readonly string Folder;

    public Play(string folder = null)
    {
        Folder = folder ?? Path.Combine(Path.GetTempPath(), "wordpuzzle-" + Guid.NewGuid());
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Folder);
        Console.SetOut(output);
        Program.Start();
    }

    /// <summary>
    /// Starts the game again on the same saved data.
    /// </summary>
    public Play Restart()
    {
        Dispose();
        return new Play(Folder);
    }

    public string Do(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands)
            Program.Command(command);
        return output.ToString().Substring(from);
    }

    public string Text(string name)
    {
        return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }

    public static T Find<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault();
    }

    /// <summary>
    /// From Start past the tutorial into an exam's Game scene.
    /// </summary>
    public string Exam()
    {
        GameManager.Instance.IsNeedHelp = 0;
        return Do("wait 4", "click Exam");
    }

    /// <summary>
    /// The trace commands for the board's unsolved answers, each path kept clear of the other's.
    /// </summary>
    public static List<string> Traces()
    {
        MestoryMap map = Find<MestoryMap>();
        Dictionary<MapPosition, char> tiles = new Dictionary<MapPosition, char>();
        foreach (GameObject tile in map.questionCells)
            tiles[tile.GetComponent<QuestionCell>().pos] = tile.GetComponent<QuestionCell>().QuestionChar;
        List<string> words = new List<string>();
        if (!map.answer1Complete)
            words.Add(map.answer1String);
        if (!map.answer2Complete)
            words.Add(map.answer2String);
        List<List<MapPosition>> paths = new List<List<MapPosition>>();
        if (!Paths(tiles, words, 0, new List<MapPosition>(), paths))
            throw new InvalidOperationException("no path for " + string.Join(",", words));
        return paths.Select(p => "trace " + string.Join(" ", p.Select(t => t.x + "," + t.y))).ToList();
    }

    static bool Paths(Dictionary<MapPosition, char> tiles, List<string> words, int w, List<MapPosition> path, List<List<MapPosition>> done)
    {
        if (w == words.Count)
            return true;
        if (path.Count == words[w].Length)
        {
            done.Add(path);
            if (Paths(tiles, words, w + 1, new List<MapPosition>(), done))
                return true;
            done.Remove(path);
            return false;
        }
        foreach (KeyValuePair<MapPosition, char> tile in tiles)
        {
            MapPosition last = path.Count > 0 ? path[path.Count - 1] : tile.Key;
            if (tile.Value == words[w][path.Count] && !path.Contains(tile.Key) && !done.Any(p => p.Contains(tile.Key))
                && Math.Abs(last.x - tile.Key.x) <= 1 && Math.Abs(last.y - tile.Key.y) <= 1
                && Paths(tiles, words, w, new List<MapPosition>(path) { tile.Key }, done))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Traces every answer on every board, one board after another.
    /// </summary>
    public void SolveAll()
    {
        for (int boards = 0; boards < 30; boards++)
        {
            List<string> traces = Traces();
            if (traces.Count == 0)
                return;
            Do(traces.ToArray());
        }
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }
}
