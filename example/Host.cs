using System;
using System.Linq;
using System.Text;
using DoozyUI;
using SolveTec;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Unity's part in the example: runs frames, passes the player's input and reads the screen.
    /// </summary>
    public static class Host
    {
        static Vector2 pointer;

        /// <summary>Runs one command line; returns what it prints.</summary>
        public static string Run(string line)
        {
            var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#")) return null;
            var arg = parts.Length > 1 ? parts[1] : "";
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            switch (parts[0])
            {
                case "wait":
                    EngineHost.Run(float.Parse(arg, inv));
                    return null;
                case "press":
                    var xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    pointer = new Vector2(float.Parse(xy[0], inv), float.Parse(xy[1], inv));
                    EngineHost.SetPointer(true, pointer);
                    return null;
                case "release":
                    EngineHost.SetPointer(false, pointer);
                    return null;
                case "click":
                    return Click(arg) ? null : "no button or map level named " + arg;
                case "show":
                    return Show();
                default:
                    return "unknown command: " + parts[0] + " (wait SECONDS, press X Y, release, click NAME, show)";
            }
        }

        /// <summary>Clicks an active button, or a map level, by its object's name, then runs a frame.</summary>
        public static bool Click(string name)
        {
            var go = EngineHost.SceneObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy
                && (g.GetComponent<Button>() != null || g.GetComponent<Assets.Plugins.SmartLevelsMap.Scripts.MapLevel>() != null));
            if (go == null) return false;
            var button = go.GetComponent<Button>();
            if (button != null) button.Click();
            else go.SendMessage("OnMouseUpAsButton");
            EngineHost.Frame();
            return true;
        }

        static string Text(string name) => EngineHost.SceneObjects.FirstOrDefault(g => g.name == name)?.GetComponent<TMP_Text>()?.text;

        public static string Show()
        {
            var sb = new StringBuilder();
            sb.AppendLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + ", state: " + GameManager.State + ", time scale: " + Time.timeScale);
            var panels = Resources.FindObjectsOfTypeAll<UIElement>().Where(e => e.gameObject.activeInHierarchy).Select(e => e.elementName);
            sb.AppendLine("panels: " + string.Join(", ", panels));
            var hud = new[] { "HeaderLabel", "TimeLabel", "ScoreLabel", "SizeLabel", "Status1", "Status2", "Status3", "ResultScore", "ResultTime", "AdaptionLabel", "StarLabel" }
                .Select(n => (n, t: Text(n))).Where(p => p.t != null).Select(p => p.n + "=" + p.t);
            sb.AppendLine("hud: " + string.Join(", ", hud));
            var hearts = UnityEngine.Object.FindObjectOfType<LifeGUI>()?.hearts.Count(h => h.activeInHierarchy) ?? 0;
            var player = UnityEngine.Object.FindObjectOfType<Player>();
            if (player != null)
                sb.AppendLine($"player: score {player.GetScore()}, life {player.playerLife.Life}/{player.playerLife.MaxLife} ({hearts} hearts shown), size level {player.GetSizeLevel()}, scale {player.transform.localScale.x:0.00}, at {player.transform.position}");
            if (GUI.labels.Count > 0) sb.AppendLine("gui: " + string.Join(", ", GUI.labels));
            return sb.ToString().TrimEnd();
        }
    }
}
