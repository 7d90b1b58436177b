/*
 * Runs the mod against a map read from the text file named by the first argument. It loads the
 * English keyed strings, constructs the mod and runs each long event the mod queues. It then
 * registers steel and gold as deep resources and has a scanner make as many finds as the second
 * argument asks. Last, it prints the letters and redraws the map with the deposits marked.
 */
#:project ../src/Mod.csproj
#:property PublishAot=false
// The start: does the game's part, as README.md says.
using System.Xml.Linq;
using RimWorld;
using Verse;

foreach (var key in XElement.Load("Languages/English/Keyed/Mod.xml").Elements()) Translator.Keyed[key.Name.LocalName] = key.Value;
new Smart_Ground_Penetrating_Scanner.Mod(new ModContentPack());
while (LongEventHandler.Queue.TryDequeue(out var longEvent))
{
    Console.WriteLine(longEvent.textKey.Translate());
    longEvent.action();
}

DefDatabase<ThingDef>.AllDefs.Add(new() { label = "steel", deepCommonality = 1, deepCountPerCell = 300, deepLumpSizeRange = new(20, 40) });
DefDatabase<ThingDef>.AllDefs.Add(new() { label = "gold", deepCommonality = 0.2f, deepCountPerCell = 50, deepLumpSizeRange = new(5, 10) });
var rows = File.ReadAllLines(args[0]);
var map = new Map(rows);
var scanner = new CompDeepScanner { parent = new Thing { Map = map } };
for (int i = 0; i < int.Parse(args[1]); i++) scanner.DoFind(new Pawn { Map = map });

foreach (var letter in Find.LetterStack) Console.WriteLine($"letter: {letter.label}" + (letter.lookTargets is { } t ? $" at ({t.cell.x}, {t.cell.z})" : ""));
var shown = rows.Select(row => row.ToCharArray()).ToArray();
// The index is z times the width plus x, so division gives the row and the remainder gives the
// column: with width 50, index 105 is row 2, column 5.
foreach (var (index, deposit) in map.deepResourceGrid) shown[index / map.Size.x][index % map.Size.x] = deposit.def.LabelCap[0];
foreach (var row in shown) Console.WriteLine(row);
