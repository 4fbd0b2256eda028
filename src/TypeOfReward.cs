/*
 * Names the two reward kinds, Free and Video, which open different dialogs.
 */
using UnityEngine;

public enum TypeOfReward
{
    Free, Video
}
