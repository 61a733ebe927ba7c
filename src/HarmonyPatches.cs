/*
 * At startup, applies the Harmony patches in this assembly and creates the one filter they share.
 * After the starting-pawn page randomizes its current pawn, the patch rerolls that pawn until it
 * passes the filter or a try limit is reached. The character card gains a button that opens the
 * filter dialog on that same object.
 */
using HarmonyLib;
using RimWorld;
using System;
using System.Reflection;
using UnityEngine;
using Verse;

namespace PawnRandomizerAuto
{
    [StaticConstructorOnStartup]
    class HarmonyPatches
    {
        /// <summary>
        /// Held statically, so settings made in the dialog stay in place across openings of the
        /// dialog and across rerolls.
        /// </summary>
        static PawnGenFilter pawnGenFilter;

        static HarmonyPatches()
        {
            var harmony = new Harmony("PawnRandomizerExtended");
            harmony.PatchAll(Assembly.GetExecutingAssembly());

            pawnGenFilter = new PawnGenFilter();
        }

        [HarmonyPatch(typeof(Page_ConfigureStartingPawns))]
        [HarmonyPatch("RandomizeCurPawn")]
        [HarmonyPatch(new Type[] { }) ]
        class RandomizeCurPawnPatch
        {
            static void Postfix(Page_ConfigureStartingPawns __instance)
            {
                // The page keeps its current pawn in a non-public instance field, so the patch
                // reads and replaces it through reflection.
                var pawnField = __instance.GetType().GetField("curPawn", BindingFlags.NonPublic | BindingFlags.Instance);

                bool searchDone = false;
                const int searchLimit = 1000;
                // The first check sees the pawn the game just generated. Each failure rerolls that
                // pawn and stores the new one back, so the message counts checks; passing on the
                // third check reports 3. After 1000 failures, the last rerolled pawn stays
                // selected and a failure message is shown.
                for (int tried = 0; tried < searchLimit; ++tried)
                {
                    var pawn = (Pawn)pawnField.GetValue(__instance);
                    if (pawnGenFilter.IsQualified(pawn))
                    {
                        Messages.Message("PawnRandomizerAuto_RandomizeTriedCount".Translate(tried + 1), MessageTypeDefOf.NeutralEvent);
                        searchDone = true;
                        break;
                    }

                    pawnField.SetValue(__instance, StartingPawnUtility.RandomizeInPlace(pawn));
                }

                if (searchDone == false)
                {
                    Messages.Message("PawnRandomizerAuto_RandomizeSearchFailed".Translate(), MessageTypeDefOf.NeutralEvent);
                }
            }
        }

        [HarmonyPatch(typeof(CharacterCardUtility))]
        [HarmonyPatch("DrawCharacterCard")]
        [HarmonyPatch(new Type[] { typeof(Rect), typeof(Pawn), typeof(Action), typeof(Rect) })]
        class DrawCharacterCardPatch
        {
            static void Postfix(Rect rect, Pawn pawn, Action randomizeCallback, Rect creationRect)
            {
                // Without a randomize callback the group is rect, otherwise creationRect. In both
                // cases the button's x is taken from creationRect's width, 248 pixels left of it.
                GUI.BeginGroup((randomizeCallback == null) ? rect : creationRect);

                if (Widgets.ButtonText(new Rect(creationRect.width - 124 - 24 - 100, 0, 100, 30), "PawnRandomizerAuto_Filter".Translate()))
                {
                    Find.WindowStack.Add(new Dialog_Filter(pawnGenFilter));
                }
                GUI.EndGroup();
            }
        }
    }

}
