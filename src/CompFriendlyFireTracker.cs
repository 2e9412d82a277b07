/*
 * Records which pawns a projectile has already been checked against, so each pawn gets at most one
 * friendly-fire roll per shot; the set is saved as references with the projectile.
 */
using System.Collections.Generic;
using Verse;

namespace CombatExtendedVanillaParityStuff;

public class CompFriendlyFireTracker : ThingComp
{
    public HashSet<Pawn> impactedPawns = [];

    public bool HasImpacted(Pawn pawn)
    {
        return impactedPawns.Contains(pawn);
    }

    public void MarkImpacted(Pawn pawn)
    {
        impactedPawns.Add(pawn);
    }

    public override void PostExposeData()
    {
        base.PostExposeData();
        Scribe_Collections.Look(ref impactedPawns, "impactedPawns", LookMode.Reference);
        // Loading can leave the set null, so an empty set is restored here to keep Contains and
        // Add working.
        impactedPawns ??= [];
    }
}
