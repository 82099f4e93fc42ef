using System.Reflection;
using StandIn;
using Xunit;

// The stand-in is one static world: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts in an empty world, as the game starts; the screens are built by the example's Scenes.</summary>
public abstract class World
{
    protected World()
    {
        Host.Reset();
        Restart();
    }

    /// <summary>The game starts anew: saved data and settings are read again.</summary>
    protected static void Restart()
    {
        foreach (var (type, field) in new[] { (typeof(SaveData), "instance"), (typeof(SystemConfig), "config") })
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }
}
