using UnityEngine;
using DG.Tweening;

/// <summary>
/// Pushes a container back whenever any child shot spawns a bullet, then eases it home. Awake
/// subscribes to every UbhBaseShot_OLD beneath this object, including inactive ones. Recoil from
/// the bullets of a frame adds up in recoilDir. LateUpdate applies that sum once as a world-space
/// offset and clears it. On frames with no recoil, LateUpdate moves the container's local position
/// back toward oriPos.
/// </summary>
public class MGRecoilController : MonoBehaviour
{
    [Tooltip("The dedicated container used for applying recoil knockback.")]
    public Transform recoilContainer;
    
    [Tooltip("Original position to return to.")]
    public Vector3 oriPos = Vector3.zero;
    
    [Tooltip("How quickly this unit can recover from recoil.")]
    public float recoilRecoverSpeed = 1f;
    
    [HideInInspector]
    public UbhBaseShot_OLD[] allShots;
    
    Vector3 recoilDir = Vector3.zero;
    
    void Awake()
    {
        if (recoilContainer == null)
        {
            recoilContainer = transform;
        }
        
        allShots = GetComponentsInChildren<UbhBaseShot_OLD>(true);
        foreach (UbhBaseShot_OLD shot in allShots)
        {
            // Each shot kicks the barrel back one unit against the mean flight of its bullets.
            shot._OnSpawnBullet.AddListener(bullet => Recoil(-bullet.transform.up / shot._BulletNum));
        }
    }

    void LateUpdate()
    {
        if (recoilContainer != null)
        {
            if (recoilDir != Vector3.zero)
            {
                // On a frame with recoil, no recovery happens. The push is added in world space,
                // while the recovery works in local space.
                recoilContainer.position += recoilDir;
                recoilDir = Vector3.zero;
            }
            else
            {
                if (recoilContainer.localPosition != oriPos)
                {
                    // Each frame closes a fraction of the gap to oriPos, so the return slows as it
                    // nears home. For example, at speed 1 and 60 frames per second, it closes
                    // about 1.7% per frame.
                    recoilContainer.localPosition = Vector3.Lerp(recoilContainer.localPosition, oriPos, Time.deltaTime * recoilRecoverSpeed);
                }
            }
        }
    }

    public void Recoil(Vector3 direction)
    {
        recoilDir += direction;
    }
}
