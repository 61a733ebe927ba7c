// The start: plays the game's part for the mod through the stand-in in stubs/, and passes on the user's input.
// Run from the mod's folder: Skill=n drags that skill's slider to n, a bare word ticks the kind of work it names.
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using RimWorld;
using Verse;

static class Program
{
    static void Main(string[] args)
    {
        var mod = Assembly.LoadFrom("Assemblies/PawnRandomizerAuto.dll");
        Translator.LoadKeyed(".");
        foreach (var type in mod.GetTypes().Where(type => type.IsDefined(typeof(StaticConstructorOnStartupAttribute))))
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);

        Find.WindowStack.Add(new Page_ConfigureStartingPawns());
        Widgets.Click("Filter");
        Find.WindowStack.Draw();

        foreach (var arg in args)
        {
            var parts = arg.Split('=');
            if (parts.Length == 2)
                Widgets.Drag(parts[0], float.Parse(parts[1], CultureInfo.InvariantCulture));
            else
                Widgets.Click(arg);
        }
        Find.WindowStack.Draw();

        Widgets.Click("Randomize");
        Find.WindowStack.Draw();
        Find.WindowStack.Draw();
    }
}
