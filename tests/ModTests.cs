using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using PawnRandomizerAuto;
using RimWorld;
using Verse;
using Xunit;

// The patches, the shared filter and the window stack are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ModTests
{
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    /// <summary>Starts the mod as the game does, with a new shared filter, and opens the starting-characters page.</summary>
    static Page_ConfigureStartingPawns OpenPage()
    {
        var folder = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(folder, "Languages")))
            folder = Path.GetDirectoryName(folder);
        Translator.LoadKeyed(folder);
        foreach (var type in typeof(PawnGenFilter).Assembly.GetTypes().Where(type => type.IsDefined(typeof(StaticConstructorOnStartupAttribute))))
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
        typeof(HarmonyPatches).GetField("pawnGenFilter", Private).SetValue(null, new PawnGenFilter());
        Find.WindowStack.Windows.Clear();
        Messages.Shown.Clear();

        var page = new Page_ConfigureStartingPawns();
        Find.WindowStack.Add(page);
        Find.WindowStack.Draw();
        return page;
    }

    static Pawn CurPawn(Page_ConfigureStartingPawns page) => (Pawn)page.GetType().GetField("curPawn", Private).GetValue(page);

    static void Randomize()
    {
        Widgets.Click("Randomize");
        Find.WindowStack.Draw();
    }

    [Fact]
    public void RandomizeRerollsUntilTheFilterSetInTheDialogIsMet()
    {
        var page = OpenPage();
        Randomize();
        Assert.Equal(new[] { "Found a matching character after 1 tries." }, Messages.Shown);

        Widgets.Click("Filter");
        Find.WindowStack.Draw();
        Widgets.Drag("Shooting", 12);
        Widgets.Click("Violent");
        Find.WindowStack.Draw();
        Messages.Shown.Clear();
        Randomize();

        var pawn = CurPawn(page);
        Assert.True(pawn.skills.GetSkill(SkillDefOf.Shooting).Level >= 12);
        Assert.False(pawn.story.WorkTagIsDisabled(WorkTags.Violent));
        Assert.Matches(@"^Found a matching character after \d+ tries\.$", Messages.Shown.Single());
    }
}
