// The start: plays Unity's part for the game. It registers the scene builders, starts at the
// Loading scene, runs the frames and turns typed commands into a player's taps and drags.
using System;
using System.Collections.Generic;
using System.Globalization;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Keeps no state of its own: each command looks up the scene's objects afresh, so commands
    /// keep working after the scene changes.
    /// </summary>
    public static class Program
    {
        const string Usage = "commands: show, click NAME, trace R,C R,C ..., answer N, wait S, quit";

        static void Main()
        {
            // The game is started before the first line is read, so the first command already
            // meets the Loading scene.
            Start();
            string line;
            // Input ends at end of stream or at a line that trims to quit; that line never reaches
            // Command, which would only print the usage for it.
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                Command(line);
        }

        /// <summary>
        /// Starts the game afresh at the Loading scene.
        /// </summary>
        public static void Start()
        {
            // The builders are registered before the first scene is asked for by name.
            Scenes.Register();
            Engine.Restart();
            Application.LoadLevel("Loading");
            Engine.Frame();
        }

        /// <summary>
        /// Carries out one command, then lets one second of game time pass.
        /// </summary>
        public static void Command(string line)
        {
            // Runs of spaces are dropped, so a blank line gives no words and returns without
            // letting any time pass.
            string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            float seconds;
            int row;
            if (words[0] == "show")
                Show();
            else if (words[0] == "click" && words.Length == 2)
                Click(words[1]);
            else if (words[0] == "trace" && words.Length > 1)
                Trace(words);
            else if (words[0] == "answer" && words.Length == 2 && int.TryParse(words[1], out row))
                Answer(row);
            else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                Engine.Run(seconds);
            else
            {
                Console.WriteLine(Usage);
                // Returning here means an unknown or malformed command lets no game time pass.
                return;
            }
            // Every accepted command is followed by one more second, even a click that was
            // refused, so wait 2 passes three seconds in all.
            Engine.Run(1f);
        }

        static T Find<T>() where T : Component
        {
            T[] found = UnityEngine.Object.FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        // Taps and drags reach the scene only while its Canvas raycaster is on (not mid-slide).
        static bool InputOn()
        {
            GameObject canvas = GameObject.Find("Canvas");
            // The Canvas is found by name; the builders in Scenes always give it a
            // GraphicRaycaster, so GetComponent finds one there.
            return canvas != null && canvas.GetComponent<GraphicRaycaster>().enabled;
        }

        static bool InCell(Transform t)
        {
            // Walks up through the parents, so a label anywhere inside a board tile or answer slot
            // counts; Show prints those as the grid instead.
            for (; t != null; t = t.parent)
                if (t.GetComponent<QuestionCell>() != null || t.GetComponent<AnswerCell>() != null)
                    return true;
            return false;
        }

        static void Show()
        {
            Console.WriteLine("scene " + SceneManager.activeSceneName);
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
                if (!InCell(text.transform))
                    Console.WriteLine(text.gameObject.name + ": " + text.text);
            MestoryMap map = Find<MestoryMap>();
            if (map != null)
            {
                string grid = "";
                int lastRow = 0;
                foreach (GameObject tile in map.questionCells)
                {
                    QuestionCell cell = tile.GetComponent<QuestionCell>();
                    // A newline starts whenever the row index changes, and '&' prints as '.';
                    // lastRow starts at 0, so row 0 gets no leading break. Tiles (0,0) A, (0,1) &,
                    // (1,0) B give "A." then "B" on the next line, which holds only while
                    // questionCells come in row order.
                    grid += (cell.pos.x != lastRow ? "\n" : "") + (cell.QuestionChar == '&' ? '.' : cell.QuestionChar);
                    lastRow = cell.pos.x;
                }
                Console.WriteLine("board:\n" + grid);
                for (int i = 0; i < 2; i++)
                {
                    List<string> slots = new List<string>();
                    foreach (GameObject slot in i == 0 ? map.answer1Cells : map.answer2Cells)
                    {
                        AnswerCell cell = slot.GetComponent<AnswerCell>();
                        // A slot whose label is still inactive prints as an underscore.
                        slots.Add(cell.answerLabel.activeSelf ? cell.QuestionChar.ToString() : "_");
                    }
                    if (slots.Count > 0)
                        Console.WriteLine("answer " + (i + 1) + ": " + string.Join(" ", slots));
                }
            }
            List<string> buttons = new List<string>();
            // Buttons are listed only while input is on, the same test that makes Click refuse.
            if (InputOn())
                foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
                    buttons.Add(button.gameObject.name);
            Console.WriteLine("buttons: " + string.Join(" ", buttons));
        }

        static void Click(string name)
        {
            // Matched by object name; when several share it, the first one found is clicked.
            Button button = Array.Find(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.gameObject.name == name);
            if (button == null || !InputOn())
            {
                Console.WriteLine("no button " + name + " to click now");
                return;
            }
            // A handler that throws is logged, so the command loop keeps going.
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        // A finger drag: TouchStart on the first tile, TouchDown on each next tile's label, TouchUp.
        static void Trace(string[] words)
        {
            GameController game = Find<GameController>();
            if (game == null || !InputOn())
            {
                Console.WriteLine("no board to trace now");
                return;
            }
            List<GameObject> tiles = new List<GameObject>();
            for (int i = 1; i < words.Length; i++)
            {
                string[] rc = words[i].Split(',');
                int r, c;
                GameObject tile = null;
                // Each argument is row then column, matched against pos.x and pos.y; one bad
                // argument stops the trace before any touch is sent.
                if (rc.Length == 2 && int.TryParse(rc[0], out r) && int.TryParse(rc[1], out c))
                    tile = game.map.questionCells.Find(t => t.GetComponent<QuestionCell>().pos.x == r && t.GetComponent<QuestionCell>().pos.y == c);
                if (tile == null)
                {
                    Console.WriteLine("no tile at " + words[i]);
                    return;
                }
                tiles.Add(tile);
            }
            for (int i = 0; i < tiles.Count; i++)
            {
                QuestionCell cell = tiles[i].GetComponent<QuestionCell>();
                Touch touch = new Touch();
                // Screen position from the grid: column c gives x = 140 + 200c and row r gives y =
                // 1400 - 200r, so tile 2,3 sits at (740, 1000).
                touch.position = new Vector2(140 + 200 * cell.pos.y, 1400 - 200 * cell.pos.x);
                Input.touch = touch;
                Gesture gesture = new Gesture();
                if (i == 0)
                {
                    gesture.pickedUIElement = tiles[i];
                    game.TouchStart(gesture);
                }
                else
                {
                    gesture.pickedUIElement = cell.questionLabel;
                    game.TouchDown(gesture);
                }
                // A tenth of a second runs between touches, so the game updates during the drag.
                Engine.Run(0.1f);
            }
            Input.touch = null;
            game.TouchUp(new Gesture());
        }

        static void Answer(int row)
        {
            GameController game = Find<GameController>();
            // Row 1 or 2 picks that answer row; any other number, or no GameController, gives null
            // and the refusal below.
            List<GameObject> slots = game == null ? null : row == 1 ? game.map.answer1Cells : row == 2 ? game.map.answer2Cells : null;
            if (slots == null || slots.Count == 0 || !InputOn())
            {
                Console.WriteLine("no answer row " + row + " to tap now");
                return;
            }
            Gesture gesture = new Gesture();
            // The first slot of the row stands for the whole row in the tap.
            gesture.pickedUIElement = slots[0];
            game.TapAnswer(gesture);
        }
    }
}
