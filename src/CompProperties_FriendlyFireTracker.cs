/*
 * Properties that make a def's things carry the friendly-fire tracker component.
 */
using Verse;

namespace CombatExtendedVanillaParityStuff;

public class CompProperties_FriendlyFireTracker : CompProperties
{
    public CompProperties_FriendlyFireTracker()
    {
        compClass = typeof(CompFriendlyFireTracker);
    }
}
