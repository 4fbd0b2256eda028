/*
 * Lists the available control schemes: simple input or accelerometer.
 */
using UnityEngine;

public enum ControlsType
{
    Simple, Accelerometer
}
