// A plain stand-in for the game's Verse types that the mod calls, and the host's part that draws windows and
// takes a user's input; it is not the game. With no renderer, each control "draws" by printing one line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using RimWorld;
using UnityEngine;

namespace Verse
{
    [AttributeUsage(AttributeTargets.Class)]
    public class StaticConstructorOnStartupAttribute : Attribute
    {
    }

    [Flags]
    public enum WorkTags
    {
        None = 0,
        ManualDumb = 1 << 0,
        ManualSkilled = 1 << 1,
        Violent = 1 << 2,
        Caring = 1 << 3,
        Social = 1 << 4,
        Intellectual = 1 << 5,
        Animals = 1 << 6,
        Artistic = 1 << 7,
        Crafting = 1 << 8,
        Cooking = 1 << 9,
        Firefighting = 1 << 10,
        Cleaning = 1 << 11,
        Hauling = 1 << 12,
        PlantWork = 1 << 13,
        Mining = 1 << 14,
    }

    public class Pawn
    {
        public SkillTracker skills = new SkillTracker();
        public StoryTracker story = new StoryTracker();
    }

    public class SkillRecord
    {
        public int Level { get; set; }
    }

    public class SkillTracker
    {
        readonly Dictionary<SkillDef, SkillRecord> records = new Dictionary<SkillDef, SkillRecord>();

        public SkillRecord GetSkill(SkillDef skill)
        {
            if (!records.TryGetValue(skill, out var record))
                records[skill] = record = new SkillRecord();
            return record;
        }
    }

    public class StoryTracker
    {
        public WorkTags disabledWork;

        public bool WorkTagIsDisabled(WorkTags work) => (disabledWork & work) != 0;
    }

    public static class Translator
    {
        static readonly Dictionary<string, string> keyed = new Dictionary<string, string>();

        /// <summary>Reads the keyed strings of the mod in modFolder, as the game does when it loads a mod.</summary>
        public static void LoadKeyed(string modFolder)
        {
            foreach (var file in Directory.GetFiles(Path.Combine(modFolder, "Languages", "English", "Keyed"), "*.xml"))
                foreach (var entry in XDocument.Load(file).Root.Elements())
                    keyed[entry.Name.LocalName] = entry.Value;
        }

        /// <summary>The text of the key; an unknown key comes back as itself.</summary>
        public static string Translate(this string key) => keyed.TryGetValue(key, out var text) ? text : key;

        public static string Translate(this string key, params object[] args) => string.Format(key.Translate(), args);

        public static string CapitalizeFirst(this string text) => string.IsNullOrEmpty(text) ? text : char.ToUpper(text[0]) + text.Substring(1);

        /// <summary>"PlantWork" reads "plant work".</summary>
        public static string LabelTranslated(this WorkTags work) => Regex.Replace(work.ToString(), "(?<!^)([A-Z])", " $1").ToLower();
    }

    public static class Messages
    {
        /// <summary>Every message shown, oldest first, for the host to read.</summary>
        public static readonly List<string> Shown = new List<string>();

        public static void Message(string text, MessageTypeDef type)
        {
            Shown.Add(text);
            Console.WriteLine("  Message  " + text);
        }
    }

    public abstract class Window
    {
        public bool doCloseX, closeOnEscapeKey, doCloseButton, absorbInputAroundWindow;

        public virtual Vector2 InitialSize => new Vector2(1000, 700);

        public abstract void DoWindowContents(Rect inRect);
    }

    public class WindowStack
    {
        public readonly List<Window> Windows = new List<Window>();

        public void Add(Window window) => Windows.Add(window);

        /// <summary>Draws one frame: each open window once, bottom first; a window opened meanwhile is drawn from the next frame.</summary>
        public void Draw()
        {
            foreach (var window in Windows.ToArray())
            {
                var size = window.InitialSize;
                Console.WriteLine($"{window.GetType().Name} {size.x} x {size.y} (close X: {window.doCloseX}, Escape: {window.closeOnEscapeKey}, absorbs input around: {window.absorbInputAroundWindow})");
                window.DoWindowContents(new Rect(0, 0, size.x, size.y));
                if (window.doCloseButton && Widgets.ButtonText(new Rect(size.x / 2 - 60, size.y - 40, 120, 40), "Close"))
                    Windows.Remove(window);
            }
        }
    }

    public static class Find
    {
        public static WindowStack WindowStack { get; } = new WindowStack();
    }

    /// <summary>Controls. The user's input waits here until a control takes it.</summary>
    public static class Widgets
    {
        static readonly List<string> clicks = new List<string>();
        static readonly Dictionary<string, float> drags = new Dictionary<string, float>();

        /// <summary>Clicks the next control drawn whose label contains text.</summary>
        public static void Click(string text) => clicks.Add(text);

        /// <summary>Drags the next slider drawn whose label starts with name to value.</summary>
        public static void Drag(string name, float value) => drags[name] = value;

        static bool TakeClick(string label)
        {
            int i = clicks.FindIndex(label.Contains);
            if (i < 0)
                return false;
            clicks.RemoveAt(i);
            return true;
        }

        public static bool ButtonText(Rect rect, string label)
        {
            Draw("Button", rect, label);
            return TakeClick(label);
        }

        public static void CheckboxLabeled(Rect rect, string label, ref bool checkOn)
        {
            if (TakeClick(label))
                checkOn = !checkOn;
            Draw("Checkbox", rect, (checkOn ? "[x] " : "[ ] ") + label);
        }

        public static float HorizontalSlider(Rect rect, float value, float leftValue, float rightValue, bool middleAlignment, string label, string leftAlignedLabel, string rightAlignedLabel)
        {
            var name = drags.Keys.FirstOrDefault(label.StartsWith);
            if (name != null)
            {
                value = Math.Max(leftValue, Math.Min(rightValue, drags[name]));
                drags.Remove(name);
            }
            Draw("Slider", rect, $"{label}: {value} ({leftAlignedLabel} to {rightAlignedLabel})");
            return value;
        }

        internal static void Draw(string kind, Rect rect, string text) => Console.WriteLine($"  {kind,-8} {rect} {text}");
    }
}
