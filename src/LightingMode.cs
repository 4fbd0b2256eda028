/*
 * Lists the global illumination modes: progressive or Enlighten baking, or realtime GI.
 */
using UnityEngine;

public enum LightingMode
{
    BakedProgressive, BakedEnlighten, RealtimeGI
}
