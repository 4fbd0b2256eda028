/*
 * Lists the two light probe modes a setting can pick: Blend or Proxy.
 */
using UnityEngine;

public enum LightProbeMode
{
    Blend, Proxy
}
