using System;
using System.IO;
using RimWorld;
using Verse;
using Verse.AI;
using Xunit;

public class ModTests
{
    static ModTests() => Root.Load(AppDomain.CurrentDomain.BaseDirectory + "/../../../..");

    static string Shown(Action action)
    {
        StringWriter console = new StringWriter();
        Console.SetOut(console);
        action();
        return console.ToString().Trim();
    }

    [Fact]
    public void SelfPreservationJobNamesThePawnAndPanics()
    {
        Pawn ann = new Pawn { Name = new Name { full = "Ann Lee" } };
        Job job = new Job(DefDatabase<JobDef>.GetNamed("SelfPreservation"));
        Assert.Equal("Ann Lee is injured and fleeing!", Shown(() => ann.jobs.StartJob(job)));
        Assert.Equal("Someone is injured and fleeing!", Shown(() => new Pawn().jobs.StartJob(job)));
        Assert.Same(MentalStateDefOf.PanicFlee, ann.mindState.mentalStateHandler.CurStateDef);
    }
}
