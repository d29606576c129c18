/*
 * Only holds a link to a paired portal.
 */
using UnityEngine;

public class MGPortal : MonoBehaviour
{
    public MGPortal targetPortal;
}
