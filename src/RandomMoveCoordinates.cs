/*
 * Axis combinations for random movement; None comes first, so it is the default.
 */
using UnityEngine;

public enum RandomMoveCoordinates
{
    None,
    XY,
    XZ,
    YZ,
    XYZ
}
