// A stand-in for RimWorld, not the game: only what the mod calls, to load and run it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using RimWorld;
using Verse;
using Verse.AI;
using Verse.AI.Group;

namespace UnityEngine
{
    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
}

namespace Verse
{
    public class StaticConstructorOnStartup : Attribute { }
    public class Def { public string defName; }
    public class JobDef : Def { public Type driverClass; }
    public class MentalStateDef : Def { }
    public class MessageTypeDef : Def { }
    public struct DamageInfo { }
    public enum Intelligence { Humanlike, Animal }
    public enum PawnHealthState { Down, Mobile, Dead }
    public class RaceProperties { public Intelligence intelligence; }
    public class SummaryHealthHandler { public float SummaryHealthPercent = 1f; }
    public class Pawn_HealthTracker { public SummaryHealthHandler summaryHealth = new SummaryHealthHandler(); public PawnHealthState State => summaryHealth.SummaryHealthPercent > 0f ? PawnHealthState.Mobile : PawnHealthState.Dead; }
    public class Name { public string full, ToStringShort; public override string ToString() => full; }

    public static class DefDatabase<T> where T : Def { public static T GetNamed(string defName, bool errorOnFail = true) => Root.defs.OfType<T>().FirstOrDefault(d => d.defName == defName); }
    public static class Messages { public static void Message(string text, Pawn lookTarget, MessageTypeDef def, bool historical) => UnityEngine.Debug.Log(text); }

    public class Pawn
    {
        public Name Name;
        public Faction Faction = new Faction();
        public bool IsPrisoner;
        public RaceProperties RaceProps = new RaceProperties();
        public Pawn_HealthTracker health = new Pawn_HealthTracker();
        /// <summary>
        /// Unlike RimWorld, errorOnFail is ignored here: an unknown name returns null without the
        /// error RimWorld logs.
        /// </summary>
        public Pawn_StoryTracker story = new Pawn_StoryTracker();
        public Pawn_MindState mindState = new Pawn_MindState();
        public Lord lord;
        /// <summary>
        /// Each read builds a new tracker. In RimWorld, jobs is one tracker that the pawn keeps.
        /// </summary>
        public Pawn_JobTracker jobs => new Pawn_JobTracker { pawn = this };
        public bool Spawned => health.State != PawnHealthState.Dead;
        public bool InMentalState => mindState.mentalStateHandler.CurStateDef != null;

        public virtual void PostApplyDamage(DamageInfo dinfo, float totalDamageDealt) => health.summaryHealth.SummaryHealthPercent -= totalDamageDealt / 100f;
    }

    public static class Root
    {
        public static List<Def> defs = new List<Def> { MentalStateDefOf.PanicFlee, new TraitDef { defName = "Tough" }, new TraitDef { defName = "Wimp" }, MessageTypeDefOf.PositiveEvent };

        public static void Load(string folder)
        {
            List<Assembly> mod = Directory.GetFiles(folder + "/Assemblies", "*.dll").Select(Assembly.LoadFrom).ToList();
            foreach (XElement def in Directory.GetFiles(folder + "/Defs", "*.xml").SelectMany(file => XDocument.Load(file).Root.Elements("JobDef")))
            {
                defs.Add(new JobDef { defName = (string)def.Element("defName"), driverClass = mod.Select(a => a.GetType((string)def.Element("driverClass"))).First(t => t != null) });
            }
            mod.SelectMany(a => a.GetTypes()).Where(t => t.IsDefined(typeof(StaticConstructorOnStartup))).ToList().ForEach(t => RuntimeHelpers.RunClassConstructor(t.TypeHandle));
        }

        public static void Main(string[] args)
        {
            Load(args[0]);
            Pawn raider = new Pawn { Name = new Name { full = "Raider" } };
            args.Skip(1).ToList().ForEach(amount => raider.PostApplyDamage(new DamageInfo(), float.Parse(amount)));
        }
    }
}

namespace Verse.AI
{
    public enum ToilCompleteMode { Instant }
    public class Job { public JobDef def; public Job(JobDef def) { this.def = def; } }
    public class Toil { public Action initAction; public bool atomicWithPrevious; public ToilCompleteMode defaultCompleteMode; }
    public class Pawn_MindState { public MentalStateHandler mentalStateHandler = new MentalStateHandler(); }

    public class MentalStateHandler
    {
        public MentalStateDef CurStateDef;

        /// <summary>
        /// This stub refuses only when a state is already running. RimWorld's handler also checks
        /// whether the pawn can enter the state at all.
        /// </summary>
        public bool TryStartMentalState(MentalStateDef stateDef, string reason, bool forceWake, bool causedByMood, Pawn otherPawn) => CurStateDef == null && (CurStateDef = stateDef) != null;
    }

    public abstract class JobDriver
    {
        public Pawn pawn;
        public abstract bool TryMakePreToilReservations(bool errorOnFailed);
        protected abstract IEnumerable<Toil> MakeNewToils();
        internal IEnumerable<Toil> Toils => MakeNewToils();
    }

    public class Pawn_JobTracker
    {
        public Pawn pawn;

        public void StopAll(bool ifLayingKeepLaying) { }

        public void StartJob(Job newJob)
        {
            JobDriver driver = (JobDriver)Activator.CreateInstance(newJob.def.driverClass);
            driver.pawn = pawn;
            if (driver.TryMakePreToilReservations(true))
            {
                // Every toil's initAction runs at once, in order, when the job starts. RimWorld
                // instead runs toils one after another over ticks.
                driver.Toils.ToList().ForEach(toil => toil.initAction());
            }
        }
    }
}

namespace Verse.AI.Group
{
    public enum PawnLostCondition { IncappedOrKilled }
    /// <summary>
    /// This only clears pawn.lord. RimWorld's lord also drops the pawn from the pawns it owns and
    /// updates its own state.
    /// </summary>
    public class Lord { public void Notify_PawnLost(Pawn pawn, PawnLostCondition condition, DamageInfo? dinfo) { pawn.lord = null; } }
    public static class LordUtility { public static Lord GetLord(this Pawn pawn) => pawn.lord; }
}

namespace RimWorld
{
    public class Faction { public static readonly Faction OfPlayer = new Faction(); }
    public class TraitDef : Def { public static TraitDef Named(string defName) => DefDatabase<TraitDef>.GetNamed(defName); }
    public class TraitSet { public List<TraitDef> allTraits = new List<TraitDef>(); public bool HasTrait(TraitDef tDef) => allTraits.Contains(tDef); }
    public class Pawn_StoryTracker { public TraitSet traits = new TraitSet(); }
    public static class MessageTypeDefOf { public static MessageTypeDef PositiveEvent = new MessageTypeDef { defName = "PositiveEvent" }; }
    public static class MentalStateDefOf { public static MentalStateDef PanicFlee = new MentalStateDef { defName = "PanicFlee" }; }
}
