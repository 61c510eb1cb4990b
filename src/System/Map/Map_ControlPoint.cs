/*
 * A marker type for map control points; its only behavior is the transform rounding inherited from
 * Map_Locator.
 */
using UnityEngine;

public class Map_ControlPoint : Map_Locator
{
}
