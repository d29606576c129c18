/*
 * Holds a sprite array assigned in the inspector.
 */
using UnityEngine;

public class MGFlagsBackup : MonoBehaviour {
    public Sprite[] sprites;
    
    [ContextMenu("Copy")]
    public void CopySprites() {
    }
}
