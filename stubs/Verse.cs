// Stand-in for the game engine (Verse), which can't be had here: only what is called of it.
using System.Runtime.CompilerServices;
using RimWorld;

namespace Verse;

public class ModContentPack { }

public class Mod
{
    public Mod(ModContentPack content) { }
}

public static class Log
{
    public static void Message(string text) => Console.WriteLine(text);
}

public class Def
{
    public string defName;
}

public class CompProperties
{
    public Type compClass;
}

public class ProjectileProperties { }

public class ThingDef : Def
{
    public List<CompProperties> comps = [];
    public ProjectileProperties projectile;
}

public static class DefDatabase<T> where T : Def
{
    public static List<T> AllDefs { get; } = [];

    public static void Add(T def) => AllDefs.Add(def);
}

public class Faction { }

public class Thing
{
    public ThingDef def;
    public Faction Faction;
}

public class Pawn : Thing { }

public class ThingComp
{
    public ThingWithComps parent;

    public virtual void PostExposeData() { }
}

public class ThingWithComps : Thing
{
    private readonly List<ThingComp> comps = [];

    public void InitializeComps()
    {
        // Unlike RimWorld, which makes a comp for every CompProperties entry, this stub drops
        // repeated comp classes.
        foreach (var compClass in def.comps.Select(props => props.compClass).Distinct())
        {
            var comp = (ThingComp)Activator.CreateInstance(compClass);
            comp.parent = this;
            comps.Add(comp);
        }
    }

    public T TryGetComp<T>() where T : ThingComp => comps.OfType<T>().FirstOrDefault();
}

public class Pawn_HealthTracker
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CheckForStateChange() { }
}

public enum LoadSaveMode { Saving, LoadingVars }

public enum LookMode { Reference }

public static class Scribe
{
    public static LoadSaveMode mode;
    public static Dictionary<string, object> store = [];
}

public static class Scribe_Collections
{
    /// <summary>
    /// This stub keeps the objects themselves in memory and restores them at once on LoadingVars,
    /// while RimWorld saves reference IDs and resolves them in a later pass.
    /// </summary>
    public static void Look<T>(ref HashSet<T> set, string label, LookMode lookMode)
    {
        if (Scribe.mode == LoadSaveMode.Saving)
        {
            Scribe.store[label] = set.ToList();
        }
        else
        {
            set = Scribe.store.TryGetValue(label, out var items) ? [.. (List<T>)items] : null;
        }
    }
}

public static class Rand
{
    public static Random random = new();

    public static bool Chance(float chance) => random.NextDouble() < chance;
}

public static class Find
{
    public static Storyteller Storyteller { get; } = new();
}
