/*
 * Breaks an object apart in timed stages. StartExploding runs the sequence as a coroutine hosted
 * on GameManager. The sequence goes through pieceArrays in order. For each piece it waits a random
 * delay, plays a small explosion at that piece, and calls Explode. After each array it plays a big
 * explosion at this object. At the end it switches the listed objects off and on, then invokes
 * onFinishCallback. Explode wraps the piece, or a clone of it, in a new empty parent and throws
 * that parent with a random impulse and spin. It then shrinks the parent away over four seconds
 * and destroys it.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class MGRandomExpDestruction : MonoBehaviour
{
    public bool invulWhileShaking;
    public bool autoFindCenter;
    public bool disableOldObjs = true;

    [Tooltip("Delay ranges for each array of objects.")]
    public MGExpDelayRange[] pieceArrays;

    public float[] expTorque = new float[] {2f, 3f};
    public float[] expForce = new float[] {6f, 8f};
    public bool expUpOnly = true;
    public float expGrav = 1f;
    public bool cloneObjects = true;
    public bool stripRigs = true;

    public SpriteRenderer[] removeMaskOnDes;
    public GameObject[] disableOnFinish;
    public GameObject[] enableOnFinish;
    public UnityEvent onFinishCallback;

    public void Explode(GameObject obj)
    {
        GameObject fragment = new GameObject();
        fragment.name = "Fragment - " + obj.name;

        // The fragment parent sits at the chosen point, so the spin from the torque pivots around
        // it.
        if (autoFindCenter)
        {
            fragment.transform.position = MGUtils.GetCenterOfObject(obj);
        }
        else
        {
            fragment.transform.position = obj.transform.position;
        }

        // Cloning leaves the original in place, and the original is optionally hidden. Removing
        // the child Rigidbody2Ds leaves the fragment's own body as the only one that moves the
        // clone.
        if (cloneObjects)
        {
            GameObject oldObj = obj;
            obj = Instantiate(obj);
            obj.transform.position = oldObj.transform.position;
            if (stripRigs)
            {
                Rigidbody2D[] rigs = obj.GetComponentsInChildren<Rigidbody2D>();
                foreach (Rigidbody2D childRig in rigs)
                {
                    Destroy(childRig);
                }
            }
            if (disableOldObjs)
                oldObj.SetActive(false);
        }
        obj.transform.SetParent(fragment.transform);
        // From here on, obj is the fragment parent, so the rigidbody, force and shrink tween all
        // act on the parent.
        obj = fragment;

        foreach (SpriteRenderer sr in removeMaskOnDes)
        {
            sr.maskInteraction = SpriteMaskInteraction.None;
        }

        Rigidbody2D rig = obj.GetOrAddComponent<Rigidbody2D>();
        rig.gravityScale = expGrav;

        //Your target direction
        Vector3 dir = new Vector3(MGUtils.GetRandomPosOrNeg(0.5f, 1f),
            (expUpOnly) ? UnityEngine.Random.Range(0.5f, 1f) :
                MGUtils.GetRandomPosOrNeg(0.5f, 1f));
        dir.z += UnityEngine.Random.Range(-20, 20);
        // The x part of the direction is 0.5 to 1 with either sign. The y part is 0.5 to 1 and
        // points upward when expUpOnly is set. The force is scaled by a value drawn from the
        // expForce range and by a further 0.7 to 1. For example, dir (-0.8, 0.6) with force 7 and
        // factor 0.9 gives an impulse of (-5.04, 3.78).
        rig.AddForce(dir * expForce.GetRandomWithin() * Random.Range(0.7f, 1f), ForceMode2D.Impulse);
        // A coin flip picks the spin direction, and the size of the spin is drawn between the two
        // values in expTorque.
        rig.AddTorque( Random.value > 0.5f ? Random.Range(expTorque[0], expTorque[1]) : Random.Range(-expTorque[0], -expTorque[1]),
            ForceMode2D.Impulse);

        // The uniform target scale is built from the x scale alone. It is 0.001 of that x scale,
        // reached over 4 seconds. The fragment and its child piece are then destroyed.
        DOTween.To(() => obj.transform.localScale, x => obj.transform.localScale = x, Vector3.one * obj.transform.localScale.x * 0.001f, 4f).SetEase(Ease.InQuad).OnComplete(() => {Destroy(obj);});

    }

    public void StartExploding()
    {
        // The coroutine belongs to GameManager, so deactivating or destroying this object does not
        // stop the sequence.
        GameManager.Instance.StartCoroutine(_StartExp());
    }
    
    /// <summary>
    /// Each array in turn: its pieces break off one by one after their delays with a small
    /// explosion each, then a big explosion ends the array.
    /// </summary>
    IEnumerator _StartExp()
    {
        foreach (MGExpDelayRange range in pieceArrays)
        {
            foreach (GameObject piece in range.pieces)
            {
                yield return new WaitForSeconds(range.delayRange.GetRandomWithin());
                // The small explosion clip is chosen at random, and it is null when the array has
                // no clips.
                PlayExp(range.psSmallExp, range.acSmallExp.Length > 0 ? range.acSmallExp.GetRandomELement() : null, piece.transform.position);
                Explode(piece);
            }
            // The big explosion is placed at this component's position, not at the last piece.
            PlayExp(range.psBigExp, range.acBigExp, transform.position);
        }
        foreach (GameObject obj in disableOnFinish)
        {
            obj.SetActive(false);
        }
        foreach (GameObject obj in enableOnFinish)
        {
            obj.SetActive(true);
        }
        onFinishCallback.Invoke();
    }

    void PlayExp(ParticleSystem ps, AudioClip ac, Vector3 pos)
    {
        if (ps != null)
        {
            ps.transform.position = pos;
            ps.Play(true);
        }
        if (ac != null)
        {
            MGUtils.PlayAudioClipAt(ac);
        }
    }
}

[System.Serializable]
public class MGExpDelayRange
{
    public GameObject[] pieces;
    public float[] delayRange;
    public ParticleSystem psBigExp;
    public AudioClip acBigExp;
    public bool shakeBig;
    public ParticleSystem psSmallExp;
    public AudioClip[] acSmallExp;
    public bool shakeSmall;
}
