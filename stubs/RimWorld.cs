// Stands in for RimWorld's own namespace, which can't be had here: the members the mod calls.
using Verse;

namespace RimWorld;

public static class ThingDefOf { public static ThingDef DeepDrill = new() { terrainAffordanceNeeded = new() }; }
public static class RoofDefOf { public static RoofDef RoofRockThick = new(); }
public static class LetterDefOf { public static LetterDef PositiveEvent = new(); }

public class CompDeepScanner
{
    public Thing parent;

    // The game's own find: its letter alone.
    public void DoFind(Pawn worker) => Find.LetterStack.ReceiveLetter("LetterLabelDeepScannerFoundLump".Translate(), "LetterDeepScannerFoundLump".Translate(), LetterDefOf.PositiveEvent, null);
}
