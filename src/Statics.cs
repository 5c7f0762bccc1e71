/*
 * Holds defs looked up once by name for the flee patch and job, plus a helper that picks a pawn's
 * display name for messages.
 */
using RimWorld;
using Verse;

namespace LORRIVEX
{
    public static class Statics
    {
        /// <summary>
        /// Passing true asks for an error if the def is missing.
        /// </summary>
        public static readonly JobDef selfPreservation = DefDatabase<JobDef>.GetNamed("SelfPreservation", true);
        public static readonly MentalStateDef fleeState = DefDatabase<MentalStateDef>.GetNamed("PanicFlee", true);
        public static readonly TraitDef toughTraitDef = TraitDef.Named("Tough");
        public static readonly TraitDef wimpTraitDef = TraitDef.Named("Wimp");

        public static string GetName(Pawn pawn)
        {
            // Falls back to "Someone" when the pawn has no name, and prefers the short form over
            // the full name.
            string who = "Someone";
            if (pawn.Name != null)
            {
                if (pawn.Name.ToStringShort != null)
                {
                    who = pawn.Name.ToStringShort;
                }
                else
                {
                    who = pawn.Name.ToString();
                }
            }
            return who;
        }
    }
}
