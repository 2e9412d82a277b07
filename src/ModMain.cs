/*
 * Applies every Harmony patch in this assembly when the mod loads, then removes Combat Extended's
 * transpiler from the health tracker's state-change check.
 */
using HarmonyLib;
using RimWorld;
using Verse;

namespace CombatExtendedVanillaParityStuff;

public class ModMain : Mod
{
    public ModMain(ModContentPack content)
        : base(content)
    {
        var harmonyInstance = new Harmony("DalbeLor.CombatExtendedVanillaParityStuff");
        harmonyInstance.PatchAll();

        // This runs after PatchAll, and filtering by type and owner id leaves prefixes, postfixes
        // and other mods' patches on that method in place.
        harmonyInstance.Unpatch(
            AccessTools.Method(typeof(Pawn_HealthTracker), "CheckForStateChange"),
            HarmonyPatchType.Transpiler,
            "CombatExtended.HarmonyCE");
        Log.Message("Successfully unpatched Combat Extended's Pawn_HealthTracker.CheckForStateChange patch.");
    }
}
