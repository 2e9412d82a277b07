/*
 * Gives every projectile def the friendly-fire tracker properties after implied defs are
 * generated, so the collision prefix can find the component on each spawned projectile.
 */
using HarmonyLib;
using RimWorld;
using Verse;

namespace CombatExtendedVanillaParityStuff;

[HarmonyPatch(typeof(DefGenerator))]
[HarmonyPatch("GenerateImpliedDefs_PreResolve")]
public static class GenerateImpliedDefs_PreResolve_Patch
{
    [HarmonyPostfix]
    public static void Postfix(bool hotReload)
    {
        // On hot reload the defs are left as they are.
        if (hotReload)
        {
            return;
        }

        foreach (var def in DefDatabase<ThingDef>.AllDefs)
        {
            if (!def.IsProjectile())
            {
                continue;
            }

            def.AddTrackingComp();
        }
    }
}
