// Stands in for Unity's Mathf, which can't be had here.
namespace UnityEngine;

public static class Mathf { public static int CeilToInt(float f) => (int)Math.Ceiling(f); }
