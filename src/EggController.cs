/*
 * Falls at speed and destroys itself below y -7. Every "bull" collider it touches subtracts that
 * bullet's dmg from hp and is deactivated. Once hp reaches 0 or less, the chicken prefab is
 * instantiated at this position and the egg is destroyed.
 */
using UnityEngine;

public class EggController : MonoBehaviour {
    Transform mTransform;
    public GameObject chicken;
    public float speed;
    public float hp;
    public int point;
    private void Awake()
    {
        mTransform = transform;
    }
    void Update()
    {
        mTransform.Translate(Vector3.down * Time.deltaTime * speed);
        if(mTransform.position.y <= -7f)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.gameObject.tag == "bull")
        {
            BulletController bulletController = c.gameObject.GetComponent<BulletController>();
            hp -= bulletController.dmg;
            if (hp <= 0)
            {
                Instantiate(chicken, mTransform.position, Quaternion.identity);
                Destroy(gameObject);
            }
            c.gameObject.SetActive(false);
        }
    }
}
