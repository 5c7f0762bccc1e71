/*
 * Loads the mod once, then checks, through captured console text, when damage or the
 * self-preservation job makes a pawn print a flee message, panic and leave its lord.
 */
using System;
using System.IO;
using RimWorld;
using Verse;
using Verse.AI;
using Verse.AI.Group;
using Xunit;

public class ModTests
{
    /// <summary>
    /// Runs once before any test. The path climbs four folders from the build output to the mod's
    /// root, where Assemblies and Defs are read.
    /// </summary>
    static ModTests() => Root.Load(AppDomain.CurrentDomain.BaseDirectory + "/../../../..");

    /// <summary>
    /// Redirects the console to a new writer and leaves it redirected, so the result holds only
    /// what this action printed.
    /// </summary>
    static string Shown(Action action)
    {
        StringWriter console = new StringWriter();
        Console.SetOut(console);
        action();
        return console.ToString().Trim();
    }

    static string Hurt(Pawn pawn, float damage) => Shown(() => pawn.PostApplyDamage(new DamageInfo(), damage));

    [Fact]
    public void SelfPreservationJobNamesThePawnAndPanics()
    {
        Pawn ann = new Pawn { Name = new Name { full = "Ann Lee" } };
        Job job = new Job(DefDatabase<JobDef>.GetNamed("SelfPreservation"));
        Assert.Equal("Ann Lee is injured and fleeing!", Shown(() => ann.jobs.StartJob(job)));
        // A pawn with no Name is reported as "Someone".
        Assert.Equal("Someone is injured and fleeing!", Shown(() => new Pawn().jobs.StartJob(job)));
        Assert.Same(MentalStateDefOf.PanicFlee, ann.mindState.mentalStateHandler.CurStateDef);
    }

    [Fact]
    public void HurtRaiderLeavesItsLordAndFlees()
    {
        Pawn raider = new Pawn { Name = new Name { full = "Bo Hale", ToStringShort = "Bo" }, lord = new Lord() };
        Assert.Equal("Bo is injured and fleeing!", Hurt(raider, 30));
        Assert.Same(MentalStateDefOf.PanicFlee, raider.mindState.mentalStateHandler.CurStateDef);
        Assert.Null(raider.GetLord());
    }

    [Fact]
    public void FleesOnlyPastItsLimitAndWhenFree()
    {
        Pawn wimp = new Pawn(), tough = new Pawn();
        wimp.story.traits.allTraits.Add(TraitDef.Named("Wimp"));
        tough.story.traits.allTraits.Add(TraitDef.Named("Tough"));
        Assert.NotEmpty(Hurt(wimp, 5));
        // Damage adds up on one pawn: tough drops to 0.5 health here and prints nothing, then to
        // 0.3 after the next hit, which prints.
        Assert.Empty(Hurt(tough, 50));
        Assert.NotEmpty(Hurt(tough, 20));
        // All six cases stay silent: a pawn at 0.9 health, tough while already panicking, a pawn
        // at zero health and so not Spawned, a prisoner, a player pawn and an animal.
        Assert.Empty(Hurt(new Pawn(), 10) + Hurt(tough, 10) + Hurt(new Pawn(), 100) + Hurt(new Pawn { IsPrisoner = true }, 30) + Hurt(new Pawn { Faction = Faction.OfPlayer }, 30)
            + Hurt(new Pawn { RaceProps = new RaceProperties { intelligence = Intelligence.Animal } }, 30));
    }
}
