/*
 * Draws a modal window for editing a PawnGenFilter in place. A left column of twelve skill sliders
 * sets each minimum skill level, and a right column of fifteen checkboxes sets which work tags a
 * pawn must not have disabled. The window keeps the very filter object it was given, so each
 * change is written straight into it and is seen by the next check that uses it. Two running y
 * offsets, one per column, lay out rows 40 pixels apart; each helper draws its row at the current
 * offset and then advances that offset.
 */
using UnityEngine;
using Verse;

namespace PawnRandomizerAuto
{
    class Dialog_Filter : Window
    {
        /// <summary>
        /// Shared with the caller, not copied. The dialog has no separate apply step, so an edit
        /// takes effect as soon as a control changes.
        /// </summary>
        PawnGenFilter pawnGenFilter;

        public Dialog_Filter(PawnGenFilter pawnGenFilter)
        {
            // The close X, Escape and the bottom close button each dismiss the window. Absorbing
            // input around it keeps clicks from reaching the page behind while it is open.
            doCloseX = true;
            closeOnEscapeKey = true;
            doCloseButton = true;
            absorbInputAroundWindow = true;

            this.pawnGenFilter = pawnGenFilter;
        }

        /// <summary>
        /// 700 by 700 fits both columns: sliders span x 0 to 300, checkboxes span x 400 to 650, and
        /// the fifteenth checkbox row starts at y 560.
        /// </summary>
        public override Vector2 InitialSize
        {
            get
            {
                return new Vector2(700, 700);
            }
        }

        public override void DoWindowContents(Rect inRect)
        {
            // Separate offsets let the two columns run down side by side from the top. Sliders end
            // at y 470 after twelve rows, and checkboxes end at y 590 after fifteen.
            float sliderY = 0, checkboxY = 0;

            // Each call reads the current minimum and writes back the slider's result. The
            // property setter's 0 to 20 check therefore runs every time the window is drawn, not
            // only when a slider moves.
            pawnGenFilter.Shooting = MinMaxSlider(pawnGenFilter.Shooting, RimWorld.SkillDefOf.Shooting.skillLabel.CapitalizeFirst(), ref sliderY);
            pawnGenFilter.Melee = MinMaxSlider(pawnGenFilter.Melee, RimWorld.SkillDefOf.Melee.skillLabel.CapitalizeFirst(), ref sliderY);
            pawnGenFilter.Social = MinMaxSlider(pawnGenFilter.Social, RimWorld.SkillDefOf.Social.skillLabel.CapitalizeFirst(), ref sliderY);
            pawnGenFilter.Animals = MinMaxSlider(pawnGenFilter.Animals, RimWorld.SkillDefOf.Animals.skillLabel.CapitalizeFirst(), ref sliderY);
            pawnGenFilter.Medicine = MinMaxSlider(pawnGenFilter.Medicine, RimWorld.SkillDefOf.Medicine.skillLabel.CapitalizeFirst(), ref sliderY);
            pawnGenFilter.Cooking = MinMaxSlider(pawnGenFilter.Cooking, RimWorld.SkillDefOf.Cooking.skillLabel.CapitalizeFirst(), ref sliderY);
            pawnGenFilter.Construction = MinMaxSlider(pawnGenFilter.Construction, RimWorld.SkillDefOf.Construction.skillLabel.CapitalizeFirst(), ref sliderY);
            pawnGenFilter.Growing = MinMaxSlider(pawnGenFilter.Growing, RimWorld.SkillDefOf.Growing.skillLabel.CapitalizeFirst(), ref sliderY);
            pawnGenFilter.Mining = MinMaxSlider(pawnGenFilter.Mining, RimWorld.SkillDefOf.Mining.skillLabel.CapitalizeFirst(), ref sliderY);
            pawnGenFilter.Artistic = MinMaxSlider(pawnGenFilter.Artistic, RimWorld.SkillDefOf.Artistic.skillLabel.CapitalizeFirst(), ref sliderY);
            pawnGenFilter.Crafting = MinMaxSlider(pawnGenFilter.Crafting, RimWorld.SkillDefOf.Crafting.skillLabel.CapitalizeFirst(), ref sliderY);
            pawnGenFilter.Intellectual = MinMaxSlider(pawnGenFilter.Intellectual, RimWorld.SkillDefOf.Intellectual.skillLabel.CapitalizeFirst(), ref sliderY);


            CheckboxLabeled(ref pawnGenFilter.capableOfAnimals, WorkTags.Animals.LabelTranslated().CapitalizeFirst(), ref checkboxY);
            CheckboxLabeled(ref pawnGenFilter.capableOfArtistic, WorkTags.Artistic.LabelTranslated().CapitalizeFirst(), ref checkboxY);
            CheckboxLabeled(ref pawnGenFilter.capableOfCaring, WorkTags.Caring.LabelTranslated().CapitalizeFirst(), ref checkboxY);
            CheckboxLabeled(ref pawnGenFilter.capableOfCleaning, WorkTags.Cleaning.LabelTranslated().CapitalizeFirst(), ref checkboxY);
            CheckboxLabeled(ref pawnGenFilter.capableOfCooking, WorkTags.Cooking.LabelTranslated().CapitalizeFirst(), ref checkboxY);
            CheckboxLabeled(ref pawnGenFilter.capableOfCrafting, WorkTags.Crafting.LabelTranslated().CapitalizeFirst(), ref checkboxY);
            CheckboxLabeled(ref pawnGenFilter.capableOfFirefighting, WorkTags.Firefighting.LabelTranslated().CapitalizeFirst(), ref checkboxY);
            CheckboxLabeled(ref pawnGenFilter.capableOfHauling, WorkTags.Hauling.LabelTranslated().CapitalizeFirst(), ref checkboxY);
            CheckboxLabeled(ref pawnGenFilter.capableOfIntellectual, WorkTags.Intellectual.LabelTranslated().CapitalizeFirst(), ref checkboxY);
            CheckboxLabeled(ref pawnGenFilter.capableOfManualDumb, WorkTags.ManualDumb.LabelTranslated().CapitalizeFirst(), ref checkboxY);
            CheckboxLabeled(ref pawnGenFilter.capableOfManualSkilled, WorkTags.ManualSkilled.LabelTranslated().CapitalizeFirst(), ref checkboxY);
            CheckboxLabeled(ref pawnGenFilter.capableOfMining, WorkTags.Mining.LabelTranslated().CapitalizeFirst(), ref checkboxY);
            CheckboxLabeled(ref pawnGenFilter.capableOfPlantWork, WorkTags.PlantWork.LabelTranslated().CapitalizeFirst(), ref checkboxY);
            CheckboxLabeled(ref pawnGenFilter.capableOfSocial, WorkTags.Social.LabelTranslated().CapitalizeFirst(), ref checkboxY);
            CheckboxLabeled(ref pawnGenFilter.capableOfViolent, WorkTags.Violent.LabelTranslated().CapitalizeFirst(), ref checkboxY);
        }

        /// <summary>
        /// Draws a slider over 0 to 20 whose label shows the current minimum, then floors the float
        /// it returns, so a drag to 7.8 stores 7.
        /// </summary>
        static int MinMaxSlider(int sliderVal, string name, ref float y)
        {
            int result = Mathf.FloorToInt(Widgets.HorizontalSlider(new Rect(0, y, 300, 30)
                , sliderVal, 0, 20, false, string.Format("{0} >= {1}", name, sliderVal), "0", "20"));
            y += 40;

            return result;
        }
        /// <summary>
        /// Draws a checkbox at x 400 that toggles the referenced filter field directly. The label
        /// is a translation key formatted with the work tag's capitalized name.
        /// </summary>
        static void CheckboxLabeled(ref bool capableOfWork, string name, ref float y)
        {
            Widgets.CheckboxLabeled(new Rect(400, y, 250, 30), "PawnRandomizerAuto_MustBeCapableOfWork".Translate(name), ref capableOfWork);
            y += 40;
        }
    }
}
