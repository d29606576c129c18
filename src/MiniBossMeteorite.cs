/*
 * Makes a meteorite mini boss shed its pieces as its hp falls. A coroutine checks hp once a
 * second. Each time a band is crossed it hides the next piece, plays a death effect and raises the
 * bullet count of all three circle shots. At the third piece it also switches on a second gun. The
 * checks stop once the piece count reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MiniBossMeteorite : MonoBehaviour
{
    public GameObject[] pieceMeteorite;
    public UbhCircleShot_OLD circle1;
    public UbhCircleShot_OLD circle2;
    public UbhCircleShot_OLD circle3;
    public GameObject gun2;
    public Enemy enemy;

    float hpCheck;
    int totalPiece;
    WaitForSeconds waitCheck;
    Coroutine corCheckState;
    Transform mTrans;

    private void Start()
    {
        mTrans = gameObject.transform;
        totalPiece = pieceMeteorite.Length;
        // Splits max hp into equal bands, one per piece. With 600 max hp and 6 pieces the bands
        // are 100 wide, so pieces drop at 500 or less, then below 400, 300, 200 and 100, and the
        // last at 0.
        hpCheck = enemy.maxHp/totalPiece;
        waitCheck = new WaitForSeconds(1f);
        corCheckState = StartCoroutine(CheckState());
    }

    IEnumerator CheckState()
    {
        yield return waitCheck;

        // The checks only work with exactly 6 pieces. Each branch removes one piece and adds one
        // bullet to each circle once hp is below its band, at most one per second, so a sharp hp
        // drop past several bands is handled over several checks.
        if (enemy.hp <= hpCheck * 5f && totalPiece == 6)
        {
            BulletController.SpawnImpact("EffDie", mTrans.position, Quaternion.identity);

            // Pieces are hidden in array order, starting with index 0.
            pieceMeteorite[0].SetActive(false);
            totalPiece--;
            circle1._BulletNum = 6;
            circle2._BulletNum = 6;
            circle3._BulletNum = 6;
        }
        else if (enemy.hp < hpCheck * 4f && totalPiece == 5)
        {
            BulletController.SpawnImpact("EffDie", mTrans.position, Quaternion.identity);

            pieceMeteorite[1].SetActive(false);
            totalPiece--;
            circle1._BulletNum = 7;
            circle2._BulletNum = 7;
            circle3._BulletNum = 7;
        }
        else if (enemy.hp < hpCheck * 3f && totalPiece == 4)
        {
            BulletController.SpawnImpact("EffDie", mTrans.position, Quaternion.identity);

            pieceMeteorite[2].SetActive(false);
            totalPiece--;
            circle1._BulletNum = 8;
            circle2._BulletNum = 8;
            circle3._BulletNum = 8;
            // The second gun joins at the third piece, together with the 8 bullet count.
            gun2.SetActive(true);
        }
        else if (enemy.hp < hpCheck * 2f && totalPiece == 3)
        {
            BulletController.SpawnImpact("EffDie", mTrans.position, Quaternion.identity);

            pieceMeteorite[3].SetActive(false);
            totalPiece--;
            circle1._BulletNum = 9;
            circle2._BulletNum = 9;
            circle3._BulletNum = 9;
        }
        else if (enemy.hp < hpCheck && totalPiece == 2)
        {
            BulletController.SpawnImpact("EffDie", mTrans.position, Quaternion.identity);

            pieceMeteorite[4].SetActive(false);
            totalPiece--;
            circle1._BulletNum = 10;
            circle2._BulletNum = 10;
            circle3._BulletNum = 10;
        }
        else if (enemy.hp <= 0 && totalPiece == 1)
        {
            pieceMeteorite[5].SetActive(false);
            totalPiece--;
        }

        // While any piece remains, the check restarts itself one second later.
        if (totalPiece>0)
        {
            corCheckState = StartCoroutine(CheckState());
        }
    }
}
