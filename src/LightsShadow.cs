/*
 * Lists the shadow options: soft or hard for directional lights only or for all lights, or off.
 */
using UnityEngine;

public enum LightsShadow
{
    OnlyDirectionalSoft, OnlyDirectionalHard, AllLightsSoft, AllLightsHard, Off
}
