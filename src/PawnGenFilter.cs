/*
 * Holds the criteria a generated pawn must meet and tests a pawn against them. Twelve integer
 * minimums, one per skill, are kept between 0 and 20 by their setters. Fifteen flags each require
 * that a given work tag is not disabled for the pawn. The dialog edits one shared instance and the
 * reroll loop reads it, so changes made in one are seen by the other. With every minimum at 0 and
 * every flag false, the filter rejects no pawn whose skill levels are at least 0.
 */
using System;
using RimWorld;
using Verse;

namespace PawnRandomizerAuto
{
    class PawnGenFilter
    {
        /// <summary>
        /// Returns false at the first unmet rule, checking skills before work tags. A skill passes
        /// when its level equals or exceeds the minimum, so with Shooting set to 8 a pawn at 8
        /// passes and one at 7 is rejected. A work tag is looked up only when its flag is set, so a
        /// cleared flag ignores whether the pawn can do that work.
        /// </summary>
        public bool IsQualified(Pawn pawn)
        {
            if (pawn.skills.GetSkill(SkillDefOf.Shooting).Level < Shooting)
                return false;
            if (pawn.skills.GetSkill(SkillDefOf.Melee).Level < Melee)
                return false;
            if (pawn.skills.GetSkill(SkillDefOf.Social).Level < Social)
                return false;
            if (pawn.skills.GetSkill(SkillDefOf.Animals).Level < Animals)
                return false;
            if (pawn.skills.GetSkill(SkillDefOf.Medicine).Level < Medicine)
                return false;
            if (pawn.skills.GetSkill(SkillDefOf.Cooking).Level < Cooking)
                return false;
            if (pawn.skills.GetSkill(SkillDefOf.Construction).Level < Construction)
                return false;
            if (pawn.skills.GetSkill(SkillDefOf.Growing).Level < Growing)
                return false;
            if (pawn.skills.GetSkill(SkillDefOf.Mining).Level < Mining)
                return false;
            if (pawn.skills.GetSkill(SkillDefOf.Artistic).Level < Artistic)
                return false;
            if (pawn.skills.GetSkill(SkillDefOf.Crafting).Level < Crafting)
                return false;
            if (pawn.skills.GetSkill(SkillDefOf.Intellectual).Level < Intellectual)
                return false;

            // The order of these checks does not change the result; it only decides which lookup
            // ends the test early.
            if (capableOfManualDumb && pawn.story.WorkTagIsDisabled(WorkTags.ManualDumb))
                return false;
            if (capableOfManualSkilled && pawn.story.WorkTagIsDisabled(WorkTags.ManualSkilled))
                return false;
            if (capableOfViolent && pawn.story.WorkTagIsDisabled(WorkTags.Violent))
                return false;
            if (capableOfCaring && pawn.story.WorkTagIsDisabled(WorkTags.Caring))
                return false;
            if (capableOfSocial && pawn.story.WorkTagIsDisabled(WorkTags.Social))
                return false;
            if (capableOfIntellectual && pawn.story.WorkTagIsDisabled(WorkTags.Intellectual))
                return false;
            if (capableOfAnimals && pawn.story.WorkTagIsDisabled(WorkTags.Animals))
                return false;
            if (capableOfArtistic && pawn.story.WorkTagIsDisabled(WorkTags.Artistic))
                return false;
            if (capableOfCrafting && pawn.story.WorkTagIsDisabled(WorkTags.Crafting))
                return false;
            if (capableOfCooking && pawn.story.WorkTagIsDisabled(WorkTags.Cooking))
                return false;
            if (capableOfFirefighting && pawn.story.WorkTagIsDisabled(WorkTags.Firefighting))
                return false;
            if (capableOfCleaning && pawn.story.WorkTagIsDisabled(WorkTags.Cleaning))
                return false;
            if (capableOfHauling && pawn.story.WorkTagIsDisabled(WorkTags.Hauling))
                return false;
            if (capableOfPlantWork && pawn.story.WorkTagIsDisabled(WorkTags.PlantWork))
                return false;
            if (capableOfMining && pawn.story.WorkTagIsDisabled(WorkTags.Mining))
                return false;

            // Reached only when every skill minimum is met and no required work tag is disabled.
            return true;
        }

        /// <summary>
        /// Both bounds are inclusive: 0 and 20 pass, while -1 and 21 fail. The parameter is a
        /// float, but each caller here passes an int, which converts without loss.
        /// </summary>
        bool skillInRange(float skillVal)
        {
            if (skillVal < 0 || skillVal > 20)
                return false;
            return true;
        }

        /// <summary>
        /// Each skill minimum is a private field behind a property. The setter validates before
        /// assigning, so a value outside 0 to 20 throws an ArgumentException and leaves the old
        /// minimum in place.
        /// </summary>
        int shooting;
        public int Shooting
        {
            get
            {
                return shooting;
            }
            set
            {
                // A failed set inside the dialog's drawing would interrupt that frame's remaining
                // sliders and checkboxes, which is why the dialog floors its slider result to an
                // int before calling the setter.
                if (skillInRange(value) == false)
                    throw new ArgumentException("skill level ");

                shooting = value;
            }
        }
        int melee;
        public int Melee
        {
            get
            {
                return melee;
            }
            set
            {
                if (skillInRange(value) == false)
                    throw new ArgumentException("skill level ");

                melee = value;
            }
        }
        int social;
        public int Social
        {
            get
            {
                return social;
            }
            set
            {
                if (skillInRange(value) == false)
                    throw new ArgumentException("skill level ");

                social = value;
            }
        }
        int animals;
        public int Animals
        {
            get
            {
                return animals;
            }
            set
            {
                if (skillInRange(value) == false)
                    throw new ArgumentException("skill level ");

                animals = value;
            }
        }
        int medicine;
        public int Medicine
        {
            get
            {
                return medicine;
            }
            set
            {
                if (skillInRange(value) == false)
                    throw new ArgumentException("skill level ");

                medicine = value;
            }
        }
        int cooking;
        public int Cooking
        {
            get
            {
                return cooking;
            }
            set
            {
                if (skillInRange(value) == false)
                    throw new ArgumentException("skill level ");

                cooking = value;
            }
        }
        int construction;
        public int Construction
        {
            get
            {
                return construction;
            }
            set
            {
                if (skillInRange(value) == false)
                    throw new ArgumentException("skill level ");

                construction = value;
            }
        }
        int growing;
        public int Growing
        {
            get
            {
                return growing;
            }
            set
            {
                if (skillInRange(value) == false)
                    throw new ArgumentException("skill level ");

                growing = value;
            }
        }
        int mining;
        public int Mining
        {
            get
            {
                return mining;
            }
            set
            {
                if (skillInRange(value) == false)
                    throw new ArgumentException("skill level ");

                mining = value;
            }
        }
        int artistic;
        public int Artistic
        {
            get
            {
                return artistic;
            }
            set
            {
                if (skillInRange(value) == false)
                    throw new ArgumentException("skill level ");

                artistic = value;
            }
        }
        int crafting;
        public int Crafting
        {
            get
            {
                return crafting;
            }
            set
            {
                if (skillInRange(value) == false)
                    throw new ArgumentException("skill level ");

                crafting = value;
            }
        }
        /// <summary>
        /// Intellectual is the last of the twelve minimums and is the final skill checked in
        /// IsQualified before the work-tag flags.
        /// </summary>
        int intellectual;
        public int Intellectual
        {
            get
            {
                return intellectual;
            }
            set
            {
                if (skillInRange(value) == false)
                    throw new ArgumentException("skill level ");

                intellectual = value;
            }
        }

        /// <summary>
        /// These are public fields, which lets the dialog pass them by ref to its checkbox helper;
        /// a property could not be passed that way. All start false, so no work tag is required
        /// until one is ticked.
        /// </summary>
        public bool capableOfManualDumb = false;
        public bool capableOfManualSkilled = false;
        public bool capableOfViolent = false;
        public bool capableOfCaring = false;
        public bool capableOfSocial = false;
        public bool capableOfIntellectual = false;
        public bool capableOfAnimals = false;
        public bool capableOfArtistic = false;
        public bool capableOfCrafting = false;
        public bool capableOfCooking = false;
        public bool capableOfFirefighting = false;
        public bool capableOfCleaning = false;
        public bool capableOfHauling = false;
        public bool capableOfPlantWork = false;
        /// <summary>
        /// Mining is checked last in IsQualified, so a pawn that fails only this rule still goes
        /// through every earlier lookup first.
        /// </summary>
        public bool capableOfMining = false;
    }
}
