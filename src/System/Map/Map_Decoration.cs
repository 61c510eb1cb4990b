/*
 * A marker type for map decorations; its only behavior is the transform rounding inherited from
 * Map_Locator.
 */
using UnityEngine;

public class Map_Decoration : Map_Locator
{
}
