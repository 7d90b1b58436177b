/*
 * Harmony patching is queued as an asynchronous long event when the mod is constructed, so
 * PatchAll applies the DoFind prefix.
 */
using HarmonyLib;
using Verse;

namespace Smart_Ground_Penetrating_Scanner;

public class Mod : Verse.Mod
{
    public Mod(ModContentPack content) : base(content)
    {
        LongEventHandler.QueueLongEvent(Init, "SmartGroundScanner.LoadingLabel", doAsynchronously: true, null);
    }

    public void Init()
    {
        Harmony harmony = new Harmony("sk.smartgroundscanner");
        harmony.PatchAll();
    }
}
