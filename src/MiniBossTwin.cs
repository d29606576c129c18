/*
 * Runs a pair of linked enemies inside one group. After delaySpawn the thunder line appears, the
 * group descends to posStart and the two enemies spread to x -3 and 3. A loop then moves them
 * close together around a random x and shows both thunder attacks for 2 seconds before sending
 * them back apart. Update shuts the thunder down and stops the loop when either enemy is gone, and
 * destroys the group once both are gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MiniBossTwin : MonoBehaviour
{
    public GameObject lineThunder;
    public LineRenderer lineAttack1;
    public ThunderEffect thunderAttack1;
    public LineRenderer lineAttack2;
    public ThunderEffect thunderAttack2;
    public Transform groupTrans;
    public Transform enemy1;
    public Transform enemy2;
    public float delaySpawn;
    public float timeDelayAttack;
    public float posStart;

    Vector3 savePos;
    int stepMove;
    WaitForSeconds waitAttack;
    WaitForSeconds waitHideAttack;
    float randomX;
    bool isCheck;

    Enemy enemyObj1;
    Enemy enemyObj2;

    private void Start()
    {
        savePos = groupTrans.localPosition;
        waitAttack = new WaitForSeconds(timeDelayAttack);
        waitHideAttack = new WaitForSeconds(2f);

        enemyObj1 = enemy1.GetComponent<Enemy>();
        enemyObj2 = enemy2.GetComponent<Enemy>();

        if (GameManager.Instance != null)
        {
            enemyObj1.hp += 0.25f * GameManager.difficultLevelCampaign * enemyObj1.hp;
            // The second enemy takes the first one's scaled hp, replacing its own value.
            enemyObj2.hp = enemyObj1.hp;
        }

        StartCoroutine(WaitSpawn());
    }

    IEnumerator WaitSpawn()
    {
        yield return new WaitForSeconds(delaySpawn);

        lineThunder.SetActive(true);
        groupTrans.DOMoveY(posStart, 2f).OnComplete(
            () =>
            {
                enemy1.DOMoveX(-3, 1f);
                enemy2.DOMoveX(3, 1f);
                stepMove = 1;
            });
        // MoveAttack starts immediately rather than after the descent, so its first
        // timeDelayAttack wait overlaps the 2 second drop.
        StartCoroutine(MoveAttack());
    }

    /// <summary>
    /// Always false, so the thunder checks below depend only on whether the effects still exist.
    /// </summary>
    public bool isUnderEmp
    {
        get { return false; }
    }

    IEnumerator MoveAttack()
    {
        randomX = Random.Range(-3f, 3f);

        yield return waitAttack;

        enemy1.DOMoveX(randomX, 1f).OnComplete(
            () =>
            {
                if (!isUnderEmp && thunderAttack1 != null)
                {
                    thunderAttack1.gameObject.SetActive(true);
                    lineAttack1.positionCount = 2;
                    // The thunder is switched on and given its end points only when the move
                    // finishes, using the start and end objects' positions at that moment.
                    thunderAttack1.Setup(thunderAttack1.m_StartObject.transform.position, thunderAttack1.m_EndObject.transform.position);
                }
            });

        // The second enemy stops 0.65 units closer to the centre than the first: randomX 2 puts
        // them at 2 and 1.35, and randomX -2 puts them at -2 and -1.35.
        if (randomX >= 0f)
        {
            enemy2.DOMoveX(randomX - 0.65f, 1f).OnComplete(
            () =>
            {
                if (!isUnderEmp && thunderAttack2 != null)
                {
                    thunderAttack2.gameObject.SetActive(true);
                    lineAttack2.positionCount = 2;
                    thunderAttack2.Setup(thunderAttack2.m_StartObject.transform.position, thunderAttack2.m_EndObject.transform.position);
                }

            });
        }
        else
        {
            enemy2.DOMoveX(randomX + 0.65f, 1f).OnComplete(
            () =>
            {
                if (!isUnderEmp && thunderAttack2 != null)
                {
                    thunderAttack2.gameObject.SetActive(true);
                    lineAttack2.positionCount = 2;
                    thunderAttack2.Setup(thunderAttack2.m_StartObject.transform.position, thunderAttack2.m_EndObject.transform.position);
                }
            });
        }

        yield return waitHideAttack;

        // The null checks let the loop continue if a thunder effect no longer exists.
        if (thunderAttack1 != null)
        {
            thunderAttack1.gameObject.SetActive(false);
            lineAttack1.positionCount = 0;
        }

        if (thunderAttack2 != null)
        {
            thunderAttack2.gameObject.SetActive(false);
            lineAttack2.positionCount = 0;
        }

        enemy1.DOMoveX(-3, 1f);
        enemy2.DOMoveX(3, 1f);

        StartCoroutine(MoveAttack());
    }

    private void Update()
    {
        if (!isCheck)
        {
            // Runs at most once: with one enemy gone and the line still up, it hides both thunders
            // and the line and stops every coroutine on this object, so the survivor no longer
            // attacks.
            if (enemy1 == null || enemy2 == null)
            {
                if (lineThunder != null && lineThunder.activeInHierarchy)
                {
                    if (thunderAttack1 != null && thunderAttack1.gameObject.activeInHierarchy)
                    {
                        thunderAttack1.gameObject.SetActive(false);
                    }

                    if (thunderAttack2 != null && thunderAttack2.gameObject.activeInHierarchy)
                    {
                        thunderAttack2.gameObject.SetActive(false);
                    }

                    lineThunder.gameObject.SetActive(false);
                    StopAllCoroutines();
                    isCheck = true;
                }
            }
        }

        // This check runs every frame regardless of isCheck, so the group is destroyed as soon as
        // both enemies are gone.
        if (enemy1 == null && enemy2 == null)
        {
            Destroy(gameObject);
        }
    }
}
