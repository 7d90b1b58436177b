/*
 * Replaces the deep scanner's find so that resource lumps never land under thick rock roof. The
 * prefix tries up to 15 times to pick a random non-edge cell that passes CanScatterAt and is not
 * mountain, chooses a resource weighted by deepCommonality, and writes an irregular lump into the
 * deep resource grid. Each lump cell is checked again, and the letter is sent only if at least one
 * cell was set. Returning false skips the game's own DoFind; returning true lets it run as the
 * fallback.
 */
using HarmonyLib;
using RimWorld;
using Verse;

namespace Smart_Ground_Penetrating_Scanner;

[HarmonyPatch(typeof(CompDeepScanner), nameof(CompDeepScanner.DoFind))]
public static class CompDeepScanner_DoFind_Patch
{
    private const int MaxMountainAvoidanceRetries = 15;

    [HarmonyPrefix]
    public static bool Prefix(CompDeepScanner __instance, Pawn worker)
    {
        Map map = __instance.parent.Map;

        for (int attempt = 0; attempt < MaxMountainAvoidanceRetries; attempt++)
        {
            // If no candidate cell exists at all, further attempts cannot help, so the loop stops
            // and falls through to the original behaviour.
            if (!CellFinderLoose.TryFindRandomNotEdgeCellWith(10, (IntVec3 cell) => CanScatterAt(cell, map) && !IsMountainCell(cell, map), map, out var localTargetCell))
            {
                break;
            }

            ThingDef thingDef = ChooseLumpThingDef();

            // Build lump size
            int lumpSize = thingDef.deepLumpSizeRange.RandomInRange;
            bool placed = false;

            // The lump can spread onto water, rock roof or existing deposits, so cells are
            // filtered one by one; a lump may end up partial or empty.
            foreach (IntVec3 cell in GridShapeMaker.IrregularLump(localTargetCell, map, lumpSize))
            {
                if (CanScatterAt(cell, map) && !cell.InNoBuildEdgeArea(map) && !IsMountainCell(cell, map))
                {
                    map.deepResourceGrid.SetAt(cell, thingDef, thingDef.deepCountPerCell);
                    placed = true;
                }
            }

            if (placed)
            {
                SendScannerLetter(worker, map, localTargetCell, thingDef);
                // Skipping the original prevents a second lump from being placed in the same scan.
                return false;
            }
        }

        // Fallback: original scanner behaviour when no mountain-safe lump could be placed.
        return true;
    }

    private static bool CanScatterAt(IntVec3 pos, Map map)
    {
        int index = CellIndicesUtility.CellToIndex(pos, map.Size.x);

        // Prevent scanning deep resources on waterbodies
        // (ONLY prevent non-walkable waterbodies, allow scanning through ice)
        TerrainDef terrainDef = map.terrainGrid.BaseTerrainAt(pos);
        // Ice and other passable water are let through, so only impassable water is rejected.
        if (terrainDef?.IsWater == true && terrainDef.passability == Traversability.Impassable)
        {
            return false;
        }

        if (!pos.GetAffordances(map).Contains(ThingDefOf.DeepDrill.terrainAffordanceNeeded))
        {
            return false;
        }

        // Cells that already hold a deep resource are excluded, so an existing deposit is never
        // overwritten.
        return !map.deepResourceGrid.GetCellBool(index);
    }

    // Mountain has to be excluded so scanner lumps don't appear datectable through
    // the rock cover in the center of a mountain room.
    private static bool IsMountainCell(IntVec3 cell, Map map)
    {
        return map.roofGrid.RoofAt(cell) == RoofDefOf.RoofRockThick;
    }

    private static ThingDef ChooseLumpThingDef()
    {
        // Defs with zero deepCommonality have no weight and so are never picked.
        return DefDatabase<ThingDef>.AllDefs.RandomElementByWeight((ThingDef def) => def.deepCommonality);
    }

    private static void SendScannerLetter(Pawn worker, Map map, IntVec3 center, ThingDef thingDef)
    {
        // The first key that has a translation is used; if neither has one, it falls back to the
        // first key.
        var letterKey = Translator.CanTranslate("LetterDeepScannerFoundLump")
            ? "LetterDeepScannerFoundLump"
            : Translator.CanTranslate("DeepScannerFoundLump")
                ? "DeepScannerFoundLump"
                : "LetterDeepScannerFoundLump";

        Find.LetterStack.ReceiveLetter("LetterLabelDeepScannerFoundLump".Translate() + ": " + thingDef.LabelCap, letterKey.Translate(thingDef.label, worker.Named("FINDER")), LetterDefOf.PositiveEvent, new LookTargets(center, map));
    }
}
