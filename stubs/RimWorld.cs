// Stand-in for the game (RimWorld), which can't be had here.
using System.Runtime.CompilerServices;

namespace RimWorld;

public static class DefGenerator
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void GenerateImpliedDefs_PreResolve(bool hotReload = false)
    {
    }
}

public class Difficulty
{
    public float friendlyFireChanceFactor;
}

public class Storyteller
{
    public Difficulty difficulty = new();
}
