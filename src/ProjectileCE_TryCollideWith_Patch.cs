/*
 * Runs before Combat Extended resolves a collision and decides whether a projectile ignores a pawn
 * of the launcher's faction; only the first contact with each such pawn rolls the difficulty
 * friendly-fire chance.
 */
using CombatExtended;
using HarmonyLib;
using Verse;

namespace CombatExtendedVanillaParityStuff;

[HarmonyPatch(typeof(ProjectileCE))]
[HarmonyPatch("TryCollideWith")]
public static class ProjectileCE_TryCollideWith_Patch
{
    [HarmonyPrefix]
    public static bool Prefix(ProjectileCE __instance, Thing thing, ref bool __result)
    {
        if (thing is not Pawn pawn)
        {
            return true; // let shots that don't hit allies go through
        }

        // With no launcher the faction is null, so only factionless pawns are treated as allies.
        if (pawn.Faction != __instance.launcher?.Faction)
        {
            return true; // let shots that don't hit allies go through
        }

        if (__instance.intendedTargetThing == pawn)
        {
            // let shots that are explicitly targeted at a pawn to hit them, regardless of who they're allied to
            return true;
        }

        var comp = __instance.TryGetComp<CompFriendlyFireTracker>();
        if (comp == null)
        {
            return true; // let shots that don't have the comp go through
        }

        if (comp.HasImpacted(pawn))
        {
            // Setting the result to false and skipping the original lets the shot fly on as if
            // nothing was hit.
            __result = false;
            return false;
        }

        // Marking happens before the roll, so a pawn missed once is never rolled again; with a
        // factor of 0.5, each ally has a single 50% chance.
        comp.MarkImpacted(pawn);

        if (!Rand.Chance(Find.Storyteller.difficulty.friendlyFireChanceFactor))
        {
            // If Rand.Chance doesn't pass, then the projectile has not collided with a friendly
            __result = false;
            return false;
        }

        return true;
    }
}
