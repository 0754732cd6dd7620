/*
 * A flag per spawn point that SpawnManager sets while placing an enemy there and clears two
 * seconds later.
 */
using UnityEngine;

public class Spawnpoint : MonoBehaviour
{
    public bool IsSpawning;
}
