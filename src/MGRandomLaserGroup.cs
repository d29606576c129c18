/*
 * Drives a rotating ring of lasers. InitLasers keeps a set of numLasers[1] laser instances under
 * rotateContainer. It picks how many of them to show from a no-repeat bag of counts, spaces the
 * shown ones evenly around the circle, gives each a random width, and resets the rotation.
 * ShowPainter calls InitLasers and shows the painters with the charge effect. ShowBeam swaps to
 * the beams with the muzzle effect, so ShowPainter has to run before ShowBeam. StartRotating spins
 * the container by a random number of degrees, and its direction is steered so it cannot drift too
 * far one way.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class MGRandomLaserGroup : MonoBehaviour
{
    [Tooltip("Random number of lasers.")]
    public int[] numLasers = new int[] { 4, 7 };
    int rnd = 0;
    int maxRnd = 2;
    List<int> cNumLaser = new List<int>();
    
    [Tooltip("Container to be rotated.")]
    public Transform rotateContainer;
    
    [Tooltip("Random width.")]
    public float[] width = new float[] {2f, 3f};
    
    [Tooltip("Random rotation degrees.")]
    public float[] degrees = new float[] {360f, 480f};
    
    [Tooltip("Duration to complete rotation.")]
    public float duration = 3f;
    
    [Tooltip("Rotation tween's ease.")]
    public Ease rotationEase = Ease.InOutQuad;
    
    [Tooltip("Laser's prefab.")]
    public GameObject prefabLaser;
    
    bool isClockwise;
    public MGBoxLaser[] lasers;
    int laserCount;
    float angleGap;
    bool inited;
    Tween twn;
    
    [Tooltip("Animator to be multiplied rotation speed with.")]
    public Animator anim;
    
    [Tooltip("Muzzle effect.")]
    public ParticleSystem fxMuzzle;
    
    [Tooltip("Charge effect.")]
    public ParticleSystem fxCharge;
    
    [Tooltip("Charge sound.")]
    public AudioClip acCharge;
    
    [Tooltip("Beam sound.")]
    public AudioClip acBeam;

    public void InitLasers()
    {
        // The instances are rebuilt only when there are none yet or too few for the largest count.
        // Any old instances are destroyed before the new ones are made.
        if (lasers == null || lasers.Length < numLasers[1])
        {
            if (lasers != null)
            {
                foreach (MGBoxLaser oldLaser in lasers)
                {
                    Destroy(oldLaser.gameObject);
                }
            }
            if (prefabLaser == null)
            {
                return;
            }
            lasers = new MGBoxLaser[numLasers[1]];
            for (int i = 0; i < lasers.Length; ++i)
            {
                lasers[i] = Instantiate(prefabLaser, rotateContainer, false).GetComponent<MGBoxLaser>();
            }
        }

        if (cNumLaser.Count == 0)
        {
            // The bag holds every count in the inclusive range. For example, {4, 7} gives {4, 5,
            // 6, 7}. One count is used per call, and the bag refills once it is empty.
            for (int i = 0; i < (numLasers[1] - numLasers[0] + 1); i++)
            {
                cNumLaser.Add(numLasers[0] + i);    
            }
        }
        
        laserCount = cNumLaser.GetRandomElement();
        cNumLaser.Remove(laserCount);

        // For example, 5 lasers are spaced 72 degrees apart, with laser i at -72 × i degrees.
        angleGap = 360f / laserCount;
        
        for (int i = 0; i < lasers.Length; i++)
        {
            if (i < laserCount)
            {
                lasers[i].gameObject.SetActive(true);
                lasers[i].transform.localRotation = Quaternion.Euler(0f, 0f, -angleGap * i);
                lasers[i].line.widthMultiplier = width.GetRandomWithin();
            }
            else
            {
                lasers[i].gameObject.SetActive(false);
            }
            
        }
        
        // Any running spin is stopped and the container is reset so that the new layout starts
        // from zero.
        MGUtils.KillTween(twn);
        rotateContainer.localRotation = Quaternion.identity;
    }
    
    public void StartRotating()
    {
        // This returns early when anim.speed is zero, because the tween duration below divides by
        // it.
        if (anim.speed == 0f)
            return;

        if (rotateContainer == null)
            rotateContainer = transform;

        
        isClockwise = UnityEngine.Random.value > 0.5f;
        if (isClockwise)
            rnd += 1;
        else
            rnd += -1;

        // rnd tracks the net spin direction. Starting at 0, three net counter-clockwise rolls
        // reach -3. That forces a clockwise spin and sets rnd to 1, so the net drift never passes
        // maxRnd.
        if (rnd < -maxRnd)
        {
            rnd = 1;
            isClockwise = true;
        }
        else if (rnd > maxRnd)
        {
            rnd = -1;
            isClockwise = false;
        }

        // Clockwise is a negative z turn, added on top of the current angle. The duration scales
        // with the Animator speed. For example, duration 3 at speed 1.5 gives 2 seconds.
        twn = rotateContainer.DOLocalRotate(new Vector3(0f, 0f, (isClockwise ? -1 : 1) * degrees.GetRandomWithin()),
            Mathf.Abs(duration / anim.speed), RotateMode.LocalAxisAdd).SetEase(rotationEase);
    }
    
    public void ShowPainter()
    {
        InitLasers();
            
        foreach (MGBoxLaser laser in lasers)
        {
            laser.painter.SetActive(true);
            laser.line.gameObject.SetActive(false);
        }
        
        fxCharge.Play(true);
        fxMuzzle.Stop(true);
    }

    public void ShowBeam()
    {
        foreach (MGBoxLaser laser in lasers)
        {
            laser.painter.SetActive(false);
            laser.line.gameObject.SetActive(true);
        }
        
        fxCharge.Stop(true);
        fxMuzzle.Play(true);
    }

    void OnEnable()
    {
    }
}
