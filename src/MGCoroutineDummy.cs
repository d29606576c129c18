/*
 * An empty MonoBehaviour that adds nothing to what MonoBehaviour already provides.
 */
using UnityEngine;

public class MGCoroutineDummy : MonoBehaviour
{
}
