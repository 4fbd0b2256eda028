/*
 * Lists the ambient light sources a setting can choose from: skybox, flat color or gradient.
 */
using UnityEngine;

public enum AmbientLight
{
    Skybox, Color, Gradient
}
