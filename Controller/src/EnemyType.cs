/*
 * Lists enemy kinds as bit flags, each a distinct power of two, so kinds can be combined with OR.
 */
using UnityEngine;

#region Static vars like Enum 
[System.Flags]
public enum EnemyType
{
    None = 0,
    KnifeDasher = 1 << 0,
    BatSwinger = 1 << 1,
    MolotovThrower = 1 << 2,
    StreetBoxer = 1 << 3,
    Bulldozer = 1 << 4,
    PoopThrower = 1 << 5,
    TireBouncer = 1 << 6,
    Junkie = 1 << 7,
    Pyromaniac = 1 << 8
}

#endregion
