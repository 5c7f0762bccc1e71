/*
 * Patches Pawn.PostApplyDamage with a postfix so that a hurt humanlike pawn outside the player
 * faction drops out of its group and starts the SelfPreservation job, whose driver makes it
 * panic-flee. The patch is applied once from the static constructor at startup.
 */
using RimWorld;
using Verse;
using Verse.AI;
using Verse.AI.Group;
using HarmonyLib;

namespace LORRIVEX
{
    [StaticConstructorOnStartup] 
    internal static class HarmonyPatches
    {

        static HarmonyPatches()
        {
            var harmony = new Harmony("rimworld.murmur.esp");

            // The lookup is by string name with default binding flags, so the postfix must stay
            // public and keep this exact name.
            var postfix = new HarmonyMethod(typeof(HarmonyPatches).GetMethod("TryGiveJob_PostFix"));

            var original = AccessTools.Method(typeof(Pawn), "PostApplyDamage");
            harmony.Patch(original, null, postfix);
        }

        /// <summary>
        /// Harmony binds __instance and dinfo by name, so renaming them breaks the injection.
        /// </summary>
        public static void TryGiveJob_PostFix(ref Pawn __instance, ref DamageInfo dinfo)
        {
            if (__instance.RaceProps.intelligence != Intelligence.Humanlike)
            {
                return;
            }

            if (__instance.Faction == Faction.OfPlayer)
            {
                return;
            }
            if (__instance.InMentalState)
            {
                return;
            }
            // Only hurt pawns continue. At 0.6 health with no traits a pawn passes both checks, a
            // Wimp passes even at 0.95, and a Tough pawn passes only at 0.4 or less.
            if (__instance.health.summaryHealth.SummaryHealthPercent > 0.8f && !__instance.story.traits.HasTrait(Statics.wimpTraitDef))
            {
                return;
            }
            else if (__instance.health.summaryHealth.SummaryHealthPercent > 0.4f && __instance.story.traits.HasTrait(Statics.toughTraitDef))
            {
                return;
            }
            if (__instance.IsPrisoner)
            {
                return;
            }
            if (__instance.health.State != PawnHealthState.Mobile)
            {
                return;
            }
            if (!__instance.Spawned)
            {
                return;
            }

            // Reporting the pawn as lost to its lord, as if incapped or killed, removes it from
            // the group's plans before its jobs are replaced.
            Lord lord = __instance.GetLord();
            if (lord != null)
            {
                lord.Notify_PawnLost(__instance, PawnLostCondition.IncappedOrKilled, null);
            }

            __instance.jobs.StopAll(true);
            __instance.jobs.StartJob(new Job(Statics.selfPreservation));
        }
    }
}
