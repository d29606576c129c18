using UnityEngine;

/// <summary>
/// Falling mini-ship pickup ("BonusMini" pool). SetType picks one of the owned mini ships; the
/// ship that touches it gets that drone for its drone time, on a free side (the right one gives
/// way when both are taken).
/// </summary>
public class BonusMiniController : MonoBehaviour
{
    public int type;

    public Sprite[] sprites;

    public float speed;

    private Transform mTransform;

    private Player mPlayer;

    private void Awake()
    {
        mTransform = transform;
        mPlayer = FindObjectOfType<Player>();
    }

    private void Update()
    {
        mTransform.Translate(Vector3.down * Time.deltaTime * speed);
        if (mTransform.position.y <= -10f)
        {
            PoolUtils.Despawn(mTransform, 0f);
        }
    }

    public void SetType(int index)
    {
        // index counts the owned mini ships, so 0 is the first one owned; type is its number (1-5).
        for (int i = 1; i <= 5; i++)
        {
            if (Singleton<ItemManager>.Instance.GetMiniShip(i) == 1)
            {
                type = i;
                if (index-- == 0)
                {
                    break;
                }
            }
        }
        GetComponent<SpriteRenderer>().sprite = sprites[type - 1];
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            GiveMiniShip();
            SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_COIN);
            mPlayer.SpawEffectTakeBonus();
            PoolUtils.Despawn(mTransform);
        }
    }

    private void GiveMiniShip()
    {
        GameObject mini = mPlayer.miniShip[type - 1];
        MiniShipController miniCtrl = mini.GetComponent<MiniShipController>();
        if (mini.activeSelf)
        {
            // The same drone already flying gets its full time back.
            miniCtrl.timeLife = miniCtrl.CalculatorDroneTime();
            return;
        }
        // The side comes from the drones in flight: the left one unless a flying drone holds it.
        int pos = System.Array.Exists(mPlayer.miniShip, s => s.activeSelf && s.GetComponent<MiniShipController>().posOrder == 1) ? 2 : 1;
        foreach (GameObject ship in mPlayer.miniShip)
        {
            if (ship.activeSelf && ship.GetComponent<MiniShipController>().posOrder == pos)
            {
                ship.SetActive(false);
            }
        }
        mini.SetActive(true);
        miniCtrl.posOrder = pos;
        if (pos == 1)
        {
            GameManager.Instance.miniLeft = 1;
        }
        else
        {
            GameManager.Instance.miniRight = 1;
        }
    }
}
