using UnityEngine;

/// <summary>
/// The black hole MiniBossMama spawns from the pool "BlackHole".
/// </summary>
public class BlackHole : MonoBehaviour
{
}
