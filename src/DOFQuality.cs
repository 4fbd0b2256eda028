/*
 * Lists the depth-of-field quality levels: low, medium and high.
 */
using UnityEngine;

public enum DOFQuality
{
    Low, Medium, High
}
