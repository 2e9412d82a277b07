// Stand-in for the other mod, which can't be had here: a projectile that always hits, and its mod class.
using System.Runtime.CompilerServices;
using HarmonyLib;
using Verse;

namespace CombatExtended;

public class ProjectileCE : ThingWithComps
{
    public Thing launcher;
    public Thing intendedTargetThing;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool TryCollideWith(Thing thing) => true;
}

public class CombatExtendedMod : Mod
{
    public CombatExtendedMod(ModContentPack content)
        : base(content)
    {
        new Harmony("CombatExtended.HarmonyCE").Patch(
            AccessTools.Method(typeof(Pawn_HealthTracker), "CheckForStateChange"),
            transpiler: new HarmonyMethod(typeof(CombatExtendedMod), nameof(Transpiler)));
    }

    private static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions) => instructions;
}
