/*
 * Two chest kinds; NormalChest comes first, so it is the default zero.
 */
using UnityEngine;

public enum TypeChest
{
    NormalChest,
    EpicChest
}
