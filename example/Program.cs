// Does the game's part of loading and running the mod.
using CombatExtended;
using CombatExtendedVanillaParityStuff;
using HarmonyLib;
using RimWorld;
using Verse;

// The other mod is constructed first, so its transpiler is already on CheckForStateChange when
// ModMain loads; the printout then lists the transpiler owners that remain.
new CombatExtendedMod(null);
new ModMain(null);
var info = Harmony.GetPatchInfo(AccessTools.Method(typeof(Pawn_HealthTracker), "CheckForStateChange"));
Console.WriteLine($"Transpilers left: [{string.Join(", ", info.Transpilers.Select(patch => patch.owner))}]");

foreach (var name in new[] { "Bullet", "Shell", "Wall" })
{
    // Only "Wall" gets no projectile properties, so it is the one def that is not a projectile.
    DefDatabase<ThingDef>.Add(new() { defName = name, projectile = name == "Wall" ? null : new() });
}

DefGenerator.GenerateImpliedDefs_PreResolve(false);
foreach (var def in DefDatabase<ThingDef>.AllDefs)
{
    Console.WriteLine($"{def.defName}: [{string.Join(", ", def.comps.Select(props => props.GetType().Name))}]");
}

// The first argument sets the factor and falls back to 0.5; float.Parse throws on text that is not
// a number.
Find.Storyteller.difficulty.friendlyFireChanceFactor = args.Length > 0 ? float.Parse(args[0]) : 0.5f;
var colony = new Faction();
Pawn target = new() { Faction = colony }, ally = new() { Faction = colony };
// AllDefs keeps insertion order, so index 0 is "Bullet" when the database started out empty.
var bullet = DefDatabase<ThingDef>.AllDefs[0];
var projectile = new ProjectileCE { def = bullet, launcher = new Pawn { Faction = colony }, intendedTargetThing = target };
projectile.InitializeComps();
// The stub TryCollideWith always returns true, so any false printed comes from a patch; ally is
// listed twice to show a repeated hit on the same pawn.
foreach (var (name, thing) in new (string, Thing)[] { ("target", target), ("ally", ally), ("ally", ally), ("enemy", new Pawn { Faction = new() }), ("wall", new()) })
{
    Console.WriteLine($"{name}: collided = {projectile.TryCollideWith(thing)}");
}

// Saving stores the tracker's set in Scribe.store, and the fresh tracker reads it back once the
// mode is switched to LoadingVars, so this order is required.
Scribe.mode = LoadSaveMode.Saving;
projectile.TryGetComp<CompFriendlyFireTracker>().PostExposeData();
var loaded = new ProjectileCE { def = bullet };
loaded.InitializeComps();
var tracker = loaded.TryGetComp<CompFriendlyFireTracker>();
Scribe.mode = LoadSaveMode.LoadingVars;
tracker.PostExposeData();
Console.WriteLine($"Loaded tracker: {tracker.impactedPawns.Count} pawns, ally among them: {tracker.impactedPawns.Contains(ally)}");
