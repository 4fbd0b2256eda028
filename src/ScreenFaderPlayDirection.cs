/*
 * Names the screen fader directions: in, out, out then in, and in then out.
 */
using UnityEngine;

public enum ScreenFaderPlayDirection
{
    FadeIn, FadeOut, FadeOutIn, FadeInOut
}
