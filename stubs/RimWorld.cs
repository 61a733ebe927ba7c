// A plain stand-in for the game's RimWorld types that the mod calls; it is not the game.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Verse;

namespace RimWorld
{
    public class SkillDef
    {
        public string skillLabel;
    }

    public static class SkillDefOf
    {
        /// <summary>
        /// The game fills these fields from loaded defs at startup; here each one is built in place
        /// and carries only a label.
        /// </summary>
        public static SkillDef Shooting = new SkillDef { skillLabel = "shooting" };
        public static SkillDef Melee = new SkillDef { skillLabel = "melee" };
        public static SkillDef Social = new SkillDef { skillLabel = "social" };
        public static SkillDef Animals = new SkillDef { skillLabel = "animals" };
        public static SkillDef Medicine = new SkillDef { skillLabel = "medicine" };
        public static SkillDef Cooking = new SkillDef { skillLabel = "cooking" };
        public static SkillDef Construction = new SkillDef { skillLabel = "construction" };
        public static SkillDef Growing = new SkillDef { skillLabel = "growing" };
        public static SkillDef Mining = new SkillDef { skillLabel = "mining" };
        public static SkillDef Artistic = new SkillDef { skillLabel = "artistic" };
        public static SkillDef Crafting = new SkillDef { skillLabel = "crafting" };
        public static SkillDef Intellectual = new SkillDef { skillLabel = "intellectual" };

        public static SkillDef[] All => typeof(SkillDefOf).GetFields().Select(info => (SkillDef)info.GetValue(null)).ToArray();
    }

    public class MessageTypeDef
    {
    }

    public static class MessageTypeDefOf
    {
        public static MessageTypeDef NeutralEvent = new MessageTypeDef();
    }

    public static class StartingPawnUtility
    {
        static readonly Random random = new Random();

        /// <summary>Makes a new random character to take the given one's place: each skill 0 to 20, each kind of work disabled one time in ten.</summary>
        public static Pawn RandomizeInPlace(Pawn pawn)
        {
            // Unlike the game, which regenerates the character through its pawn generator so that
            // backstory and traits shape its skills and disabled work, this stub ignores the
            // character passed in and draws every skill uniformly.
            var made = new Pawn();
            foreach (var skill in SkillDefOf.All)
                made.skills.GetSkill(skill).Level = random.Next(21);
            foreach (WorkTags work in Enum.GetValues(typeof(WorkTags)))
                if (work != WorkTags.None && random.Next(10) == 0)
                    made.story.disabledWork |= work;
            return made;
        }
    }

    public static class CharacterCardUtility
    {
        /// <summary>Draws the character and, given a randomize callback, the Randomize button that calls it.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawCharacterCard(Rect rect, Pawn pawn, Action randomizeCallback, Rect creationRect)
        {
            Widgets.Draw("Card", rect, string.Join(", ", SkillDefOf.All.Select(skill => $"{skill.skillLabel.CapitalizeFirst()} {pawn.skills.GetSkill(skill).Level}")));
            Widgets.Draw("Card", rect, "Disabled work: " + pawn.story.disabledWork);
            if (randomizeCallback != null && Widgets.ButtonText(new Rect(creationRect.width - 124, 0, 124, 30), "Randomize"))
                randomizeCallback();
        }
    }

    /// <summary>The starting-characters page: it holds a character from the start and draws its card.</summary>
    public class Page_ConfigureStartingPawns : Window
    {
        private Pawn curPawn = StartingPawnUtility.RandomizeInPlace(new Pawn());

        public override void DoWindowContents(Rect inRect)
        {
            CharacterCardUtility.DrawCharacterCard(new Rect(0, 40, inRect.width, inRect.height - 40), curPawn, RandomizeCurPawn, new Rect(0, 0, inRect.width, 30));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RandomizeCurPawn()
        {
            curPawn = StartingPawnUtility.RandomizeInPlace(curPawn);
        }
    }
}
