/*
 * Lists the light setting choices: default, realtime, mixed or baked.
 */
using UnityEngine;

public enum LightSettings
{
    Default, Realtime, Mixed, Baked
}
