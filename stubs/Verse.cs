// Stands in for RimWorld's Verse, which can't be had here: the members the mod calls.
using RimWorld;

namespace Verse;

public class ModContentPack { }
public class Mod { public Mod(ModContentPack content) { } }

public static class LongEventHandler
{
    // The host runs it, as the loading screen does.
    public static Queue<(Action action, string textKey)> Queue = new();
    /// <summary>
    /// This stub only queues the action and its text key, and ignores doAsynchronously and
    /// exceptionHandler, unlike Verse, which passes an exception thrown by the action to that
    /// handler.
    /// </summary>
    public static void QueueLongEvent(Action action, string textKey, bool doAsynchronously, Action<Exception> exceptionHandler) => Queue.Enqueue((action, textKey));
}

public record struct IntVec3(int x, int z)
{
    public bool InNoBuildEdgeArea(Map map) => x < 10 || z < 10 || x >= map.Size.x - 10 || z >= map.Size.z - 10;
    public List<TerrainAffordanceDef> GetAffordances(Map map) => map.terrainGrid.BaseTerrainAt(this).affordances;
}

public struct IntRange(int min, int max) { public int RandomInRange => Random.Shared.Next(min, max + 1); }
public static class CellIndicesUtility { public static int CellToIndex(IntVec3 c, int mapSizeX) => c.z * mapSizeX + c.x; }

public class TerrainAffordanceDef { }
public class RoofDef { }
public class LetterDef { }
public enum Traversability { Standable, Impassable }
public class TerrainDef { public bool IsWater; public Traversability passability; public List<TerrainAffordanceDef> affordances = new(); }

public class ThingDef
{
    public string label;
    public IntRange deepLumpSizeRange;
    public int deepCountPerCell;
    public float deepCommonality;
    public TerrainAffordanceDef terrainAffordanceNeeded;
    public string LabelCap => char.ToUpper(label[0]) + label[1..];
}

public static class DefDatabase<T> { public static List<T> AllDefs = new(); }
public class Thing { public Map Map; }
public class Pawn : Thing { }

// Made from rows of text: '.' soil, '^' soil under overhead mountain, '~' deep water, '-' marsh.
public class Map(string[] rows)
{
    public IntVec3 Size = new(rows[0].Length, rows.Length);
    public TerrainGrid terrainGrid = new(rows);
    public RoofGrid roofGrid = new(rows);
    public DeepResourceGrid deepResourceGrid = new(rows[0].Length);
    public IEnumerable<IntVec3> AllCells => from z in Enumerable.Range(0, Size.z) from x in Enumerable.Range(0, Size.x) select new IntVec3(x, z);
}

public class TerrainGrid(string[] rows)
{
    static TerrainDef soil = new() { affordances = { ThingDefOf.DeepDrill.terrainAffordanceNeeded } }, water = new() { IsWater = true, passability = Traversability.Impassable }, marsh = new();
    public TerrainDef BaseTerrainAt(IntVec3 c) => rows[c.z][c.x] switch { '~' => water, '-' => marsh, _ => soil };
}

public class RoofGrid(string[] rows) { public RoofDef RoofAt(IntVec3 c) => rows[c.z][c.x] == '^' ? RoofDefOf.RoofRockThick : null; }

public class DeepResourceGrid(int mapSizeX) : Dictionary<int, (ThingDef def, int count)>
{
    public void SetAt(IntVec3 c, ThingDef def, int count) => this[CellIndicesUtility.CellToIndex(c, mapSizeX)] = (def, count);
    public bool GetCellBool(int index) => ContainsKey(index);
}

public static class CellFinderLoose
{
    public static bool TryFindRandomNotEdgeCellWith(int minEdgeDistance, Predicate<IntVec3> validator, Map map, out IntVec3 result)
    {
        int d = minEdgeDistance;
        var cells = map.AllCells.Where(c => c.x >= d && c.z >= d && c.x < map.Size.x - d && c.z < map.Size.z - d && validator(c)).ToArray();
        Random.Shared.Shuffle(cells);
        result = cells.FirstOrDefault();
        return cells.Length > 0;
    }
}

public static class GridShapeMaker
{
    // The nearest cells, with a little noise.
    public static IEnumerable<IntVec3> IrregularLump(IntVec3 center, Map map, int numCells) =>
        map.AllCells.OrderBy(c => double.Hypot(c.x - center.x, c.z - center.z) + Random.Shared.NextDouble()).Take(numCells);
}

public static class GenCollection
{
    public static T RandomElementByWeight<T>(this IEnumerable<T> source, Func<T, float> weightSelector)
    {
        float roll = Random.Shared.NextSingle() * source.Sum(weightSelector);
        return source.FirstOrDefault(e => (roll -= weightSelector(e)) < 0, source.Last(e => weightSelector(e) > 0));
    }
}

public static class Translator
{
    public static Dictionary<string, string> Keyed = new();
    public static bool CanTranslate(this string key) => Keyed.ContainsKey(key);
    public static string Translate(this string key, params object[] args) => Keyed.TryGetValue(key, out var text) ? string.Format(text, args) : key;
    /// <summary>
    /// This stub returns the argument itself, whereas Verse wraps it in a NamedArgument so
    /// Translate can fill a tag named by label; this stub's Translate fills only positional slots
    /// through string.Format.
    /// </summary>
    public static object Named(this object arg, string label) => arg;
}

public record LookTargets(IntVec3 cell, Map map);

// Keeps each letter for the host to show.
public class LetterStack : List<(string label, string text, LookTargets lookTargets)>
{
    public void ReceiveLetter(string label, string text, LetterDef def, LookTargets lookTargets) => Add((label, text, lookTargets));
}

public static class Find { public static LetterStack LetterStack = new(); }
