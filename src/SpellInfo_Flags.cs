/*
 * Bit flags with values 1, 2 and 4, so any mix combines into one value.
 */
using System;
using UnityEngine;

[Flags]
public enum SpellInfo_Flags
{
    InstantCast = 2,
    PowerCostInPct = 4,
    Passive = 1
}
