/*
 * Extension helpers used when defs are generated: one tells whether a def is a projectile, the
 * other adds the tracker properties.
 */
using System.Linq;
using Verse;

namespace CombatExtendedVanillaParityStuff;

public static class VanillaParityUtilities
{
    public static void AddTrackingComp(this ThingDef def)
    {
        def.comps ??= [];

        // The check keeps repeated calls from adding a second tracker.
        if (!def.comps.Any(comp => comp is CompProperties_FriendlyFireTracker))
        {
            def.comps.Add(new CompProperties_FriendlyFireTracker());
        }
    }

    public static bool IsProjectile(this ThingDef def)
    {
        if (def.projectile != null)
        {
            return true;
        }

        return false;
    }
}
