using UnityEngine;

/// <summary>
/// When a collider carrying UbhBullet enters this trigger, reflectShot fires once. Reflect only
/// fires reflectShot and does nothing with the bullet itself.
/// </summary>
public class MGReflectShield : MonoBehaviour
{
    public bool isFire;
    public float reflectOffset;
    public UbhBaseShot_OLD reflectShot;

    UbhBullet _bullet;

    void OnTriggerEnter2D(Collider2D collision)
    {
        _bullet = collision.GetComponent<UbhBullet>();
        if (_bullet != null)
        {
            Reflect(_bullet);        
        }
    }

    public void Reflect(UbhBullet bullet)
    {
        reflectShot.Shot();     
    }
}
