/*
 * Runs the SelfPreservation job as one instant toil that announces the pawn is fleeing and starts
 * the PanicFlee mental state, which then takes over.
 */
using RimWorld;
using System.Collections.Generic;
using Verse;
using Verse.AI;

namespace LORRIVEX
{
    public class JobDriver_SelfPreservation : JobDriver
    {
        /// <summary>
        /// Nothing is reserved, so starting the job never fails here.
        /// </summary>
        public override bool TryMakePreToilReservations(bool errorOnFailed)
        {
            return true;
        }

        protected override IEnumerable<Toil> MakeNewToils()
        {
            yield return new Toil
            {
                atomicWithPrevious = true,
                defaultCompleteMode = ToilCompleteMode.Instant,
                initAction = delegate
                {
                    Messages.Message(Statics.GetName(this.pawn) + " is injured and fleeing!", pawn, MessageTypeDefOf.PositiveEvent, historical: true);
                    this.pawn.mindState.mentalStateHandler.TryStartMentalState(MentalStateDefOf.PanicFlee, "Preserving self", false, false, null);
                }
            };
        }
    }
}
