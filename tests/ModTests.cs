/*
 * Tests drive the mod through the stub window host and also check its filter directly. OpenPage
 * runs the mod's startup static constructors, puts a new shared filter into HarmonyPatches by
 * reflection, clears windows and messages, and opens the starting-characters page. The interaction
 * tests queue clicks and drags with Widgets, then draw a frame so that the controls drawn in it
 * take them. The other tests call PawnGenFilter's IsQualified and its setters, finding skill
 * minimums by SkillDefOf field names and work fields by "capableOf" plus the WorkTags name.
 */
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
        // Walks up from the test output folder to the first folder holding Languages. If no
        // ancestor has one, folder becomes null and Path.Combine throws.
        while (!Directory.Exists(Path.Combine(folder, "Languages")))
            folder = Path.GetDirectoryName(folder);
        Translator.LoadKeyed(folder);
        foreach (var type in typeof(PawnGenFilter).Assembly.GetTypes().Where(type => type.IsDefined(typeof(StaticConstructorOnStartupAttribute))))
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
        // A static constructor runs only once per process, so the filter is replaced here instead,
        // which keeps one test's settings out of the next.
        typeof(HarmonyPatches).GetField("pawnGenFilter", Private).SetValue(null, new PawnGenFilter());
        // Drops any page or Filter dialog that an earlier test left open.
        Find.WindowStack.Windows.Clear();
        Messages.Shown.Clear();

        var page = new Page_ConfigureStartingPawns();
        Find.WindowStack.Add(page);
        Find.WindowStack.Draw();
        return page;
    }

    /// <summary>
    /// Randomize replaces this private field, so read it after the frame that took the click.
    /// </summary>
    static Pawn CurPawn(Page_ConfigureStartingPawns page) => (Pawn)page.GetType().GetField("curPawn", Private).GetValue(page);

    static void Randomize()
    {
        // Queues a click for the next button whose label contains "Randomize". The card's button
        // takes it in the frame drawn next.
        Widgets.Click("Randomize");
        Find.WindowStack.Draw();
    }

    [Fact]
    public void RandomizeRerollsUntilTheFilterSetInTheDialogIsMet()
    {
        var page = OpenPage();
        Randomize();
        // With the default filter, the first character tried already qualifies.
        Assert.Equal(new[] { "Found a matching character after 1 tries." }, Messages.Shown);

        Widgets.Click("Filter");
        // The dialog opens during this frame and is first drawn in the next one, so the drags
        // queued below are taken at the draw after them.
        Find.WindowStack.Draw();
        // A filter that few characters meet, so that most searches take several rerolls.
        Widgets.Drag("Shooting", 12);
        Widgets.Drag("Melee", 12);
        Widgets.Drag("Medicine", 12);
        Widgets.Click("Violent");
        Find.WindowStack.Draw();
        Messages.Shown.Clear();
        // Under the stub's odds, a character passes with chance (9/21)^3 × 0.9 ≈ 0.071: 9 of the
        // 21 levels are 12 or more, and Violent stays enabled 9 times in 10. That is about 14
        // tries on average.
        Randomize();

        var pawn = CurPawn(page);
        Assert.True(pawn.skills.GetSkill(SkillDefOf.Shooting).Level >= 12);
        Assert.True(pawn.skills.GetSkill(SkillDefOf.Melee).Level >= 12);
        Assert.True(pawn.skills.GetSkill(SkillDefOf.Medicine).Level >= 12);
        Assert.False(pawn.story.WorkTagIsDisabled(WorkTags.Violent));
        // The number of tries varies from run to run, so only the message's form is checked.
        Assert.Matches(@"^Found a matching character after \d+ tries\.$", Messages.Shown.Single());
    }

    [Fact]
    public void FilterButtonOpensTheDialogOnTheFilterTheRerollUses()
    {
        OpenPage();
        Widgets.Click("Filter");
        Find.WindowStack.Draw();
        var dialog = Find.WindowStack.Windows.OfType<Dialog_Filter>().Single();

        // The expected 7 shows that the slider's value is rounded down before it is stored as an
        // int minimum.
        Widgets.Drag("Shooting", 7.9f);
        Widgets.Click("Violent");
        Find.WindowStack.Draw();

        var filter = (PawnGenFilter)dialog.GetType().GetField("pawnGenFilter", Private).GetValue(dialog);
        // The dialog edits the very instance the reroll checks, not a copy.
        Assert.Same(typeof(HarmonyPatches).GetField("pawnGenFilter", Private).GetValue(null), filter);
        Assert.Equal(7, filter.Shooting);
        // The click toggled the box from its default of unticked.
        Assert.True(filter.capableOfViolent);
    }

    [Fact]
    public void RandomizeWithAFilterNoneMeetsSaysSoAndKeepsACharacter()
    {
        var page = OpenPage();
        Widgets.Click("Filter");
        Find.WindowStack.Draw();
        // Every slider is set to 20 and all 14 kinds of work are ticked, for example "Plant work".
        // A stub character meets this with chance (1/21)^12 × 0.9^14, which is effectively never.
        foreach (var skill in SkillDefOf.All)
            Widgets.Drag(skill.skillLabel.CapitalizeFirst(), 20);
        foreach (WorkTags work in Enum.GetValues(typeof(WorkTags)))
            if (work != WorkTags.None)
                Widgets.Click(work.LabelTranslated().CapitalizeFirst());
        Find.WindowStack.Draw();
        Randomize();

        Assert.Equal(new[] { "No character met the filter; the last one tried is kept." }, Messages.Shown);
        Assert.NotNull(CurPawn(page));
    }

    [Fact]
    public void EachSkillPassesAtItsMinimumAndFailsOneBelow()
    {
        // Each SkillDefOf field needs a PawnGenFilter property of the same name, for example
        // "Shooting".
        foreach (var skill in typeof(SkillDefOf).GetFields())
        {
            var filter = new PawnGenFilter();
            typeof(PawnGenFilter).GetProperty(skill.Name).SetValue(filter, 5);
            var pawn = new Pawn();
            var record = pawn.skills.GetSkill((SkillDef)skill.GetValue(null));
            record.Level = 5;
            // A level of 5 passes a minimum of 5, and 4 fails it, so the minimum is inclusive.
            Assert.True(filter.IsQualified(pawn), skill.Name);
            record.Level = 4;
            Assert.False(filter.IsQualified(pawn), skill.Name);
        }
    }

    [Fact]
    public void OnlyATickedKindOfWorkRejectsACharacterWithThatWorkDisabled()
    {
        foreach (WorkTags work in Enum.GetValues(typeof(WorkTags)))
        {
            if (work == WorkTags.None)
                continue;
            var filter = new PawnGenFilter();
            var pawn = new Pawn();
            // Exactly one flag is disabled. An unticked filter still accepts the character, and
            // only the matching capableOf field rejects it.
            pawn.story.disabledWork = work;
            Assert.True(filter.IsQualified(pawn), work.ToString());
            typeof(PawnGenFilter).GetField("capableOf" + work).SetValue(filter, true);
            Assert.False(filter.IsQualified(pawn), work.ToString());
        }
    }

    [Fact]
    public void EachMinimumSetterTakesZeroToTwentyAndRejectsTheRestKeepingTheOldValue()
    {
        // Every public property of the filter is treated as a skill minimum.
        foreach (var minimum in typeof(PawnGenFilter).GetProperties())
        {
            var filter = new PawnGenFilter();
            // Starts at 20, so a rejected set that kept the old value can be told apart from a
            // reset.
            minimum.SetValue(filter, 20);
            foreach (var outside in new[] { 21, -1 })
            {
                // Reflection wraps the setter's exception, so the inner exception is checked.
                var thrown = Assert.Throws<TargetInvocationException>(() => minimum.SetValue(filter, outside));
                Assert.IsType<ArgumentException>(thrown.InnerException);
                Assert.Equal(20, minimum.GetValue(filter));
            }
            minimum.SetValue(filter, 0);
            Assert.Equal(0, minimum.GetValue(filter));
        }
    }
}
