/*
 * xUnit tests for the parity mod loaded on top of the CombatExtended stub. Both mods load once in
 * the static constructor, and the tests then check the patch owners Harmony reports, the trackers
 * added by implied-def generation, the collision outcomes for allies and others, and a save and
 * load of the tracker. DefDatabase, Scribe and the difficulty factor are static and shared, which
 * is why parallel test runs are turned off.
 */
using CombatExtended;
using CombatExtendedVanillaParityStuff;
using HarmonyLib;
using RimWorld;
using Verse;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

public class ModTests
{
    // Patches are process-wide: the mods load once, in load order.
    static ModTests()
    {
        new CombatExtendedMod(null);
        new ModMain(null);
    }

    /// <summary>
    /// Every pawn made by Ally shares this faction with the launcher that Shot gives, so it counts
    /// as friendly.
    /// </summary>
    private static readonly Faction ours = new();

    private static Pawn Ally() => new() { Faction = ours };

    /// <summary>
    /// Each call adds a new def and runs generation again over the whole shared database, so
    /// earlier defs are processed repeatedly and must still end up with only one tracker.
    /// </summary>
    private static ProjectileCE Shot(float factor)
    {
        Find.Storyteller.difficulty.friendlyFireChanceFactor = factor;
        var def = new ThingDef { projectile = new() };
        DefDatabase<ThingDef>.Add(def);
        DefGenerator.GenerateImpliedDefs_PreResolve(false);
        var shot = new ProjectileCE { def = def, launcher = Ally() };
        shot.InitializeComps();
        return shot;
    }

    private static Patches Info(Type type, string method) => Harmony.GetPatchInfo(AccessTools.Method(type, method));

    [Fact]
    public void LoadingRemovesTheOtherModsTranspilerAndAppliesThePatches()
    {
        const string id = "DalbeLor.CombatExtendedVanillaParityStuff";
        // Checks go by owner id: the CombatExtended transpiler must be gone, and the parity mod's
        // prefix and postfix must be present.
        Assert.DoesNotContain("CombatExtended.HarmonyCE", Info(typeof(Pawn_HealthTracker), "CheckForStateChange").Transpilers.Select(patch => patch.owner));
        Assert.Contains(id, Info(typeof(ProjectileCE), "TryCollideWith").Prefixes.Select(patch => patch.owner));
        Assert.Contains(id, Info(typeof(DefGenerator), "GenerateImpliedDefs_PreResolve").Postfixes.Select(patch => patch.owner));
    }

    [Fact]
    public void GenerationGivesProjectileDefsOneTrackerAndLeavesHotReloadAlone()
    {
        ThingDef projectile = new() { projectile = new() }, wall = new(), reloaded = new() { projectile = new() };
        DefDatabase<ThingDef>.Add(projectile);
        DefDatabase<ThingDef>.Add(wall);
        DefGenerator.GenerateImpliedDefs_PreResolve(false);
        // Generation runs twice, so Assert.Single would catch a second tracker.
        DefGenerator.GenerateImpliedDefs_PreResolve(false);
        Assert.IsType<CompProperties_FriendlyFireTracker>(Assert.Single(projectile.comps));
        Assert.Empty(wall.comps);

        DefDatabase<ThingDef>.Add(reloaded);
        // With hotReload set to true, the newly added def is expected to get no comps.
        DefGenerator.GenerateImpliedDefs_PreResolve(true);
        Assert.Empty(reloaded.comps);
    }

    [Fact]
    public void AnAllyIsRolledForOnceAndThenPassed()
    {
        var shot = Shot(1);
        var ally = Ally();
        // At factor 1, Rand.Chance is always true, since NextDouble is below 1. The first try
        // hits, and the same ally is then passed. At factor 0, NextDouble is never below 0, so a
        // fresh ally is never hit.
        Assert.True(shot.TryCollideWith(ally));
        Assert.False(shot.TryCollideWith(ally));
        Assert.False(Shot(0).TryCollideWith(Ally()));
    }

    [Fact]
    public void ShotsThatAreNoFriendlyFireCollide()
    {
        var ally = Ally();
        var shot = Shot(0);
        // Even at factor 0, the test expects hits on the intended target, on an enemy pawn, on a
        // non-pawn Thing of our faction, and from a projectile that has no def and no comps.
        shot.intendedTargetThing = ally;
        Assert.True(shot.TryCollideWith(ally));
        Assert.True(shot.TryCollideWith(new Pawn { Faction = new() }));
        Assert.True(shot.TryCollideWith(new Thing { Faction = ours }));
        Assert.True(new ProjectileCE { launcher = Ally() }.TryCollideWith(Ally()));

        // With no launcher, a pawn without a faction is expected to be passed at factor 0, while
        // an ally pawn is expected to collide.
        shot.launcher = null;
        Assert.False(shot.TryCollideWith(new Pawn()));
        Assert.True(shot.TryCollideWith(Ally()));
    }

    [Fact]
    public void TheTrackerSavesAndLoadsItsPawns()
    {
        var shot = Shot(1);
        var ally = Ally();
        shot.TryCollideWith(ally);
        // Saving puts the tracker's pawns into Scribe.store, and the tracker of a new shot then
        // loads them as the same ally instance.
        Scribe.mode = LoadSaveMode.Saving;
        shot.TryGetComp<CompFriendlyFireTracker>().PostExposeData();

        Scribe.mode = LoadSaveMode.LoadingVars;
        var loaded = Shot(1).TryGetComp<CompFriendlyFireTracker>();
        loaded.PostExposeData();
        Assert.Same(ally, Assert.Single(loaded.impactedPawns));
        // With an empty store, Look finds no label and sets the set to null, yet the tracker is
        // expected to end with an empty set.
        Scribe.store = [];
        loaded.PostExposeData();
        Assert.Empty(loaded.impactedPawns);
    }
}
