/*
 * Switches a set of laser objects, their pointer objects and one charge object between shown and
 * hidden. Awake collects each BoxCollider2D under root, inactive ones included, as a laser. It
 * pairs each with the "LaserPainter" child of the collider's parent as its pointer, then hides
 * everything. ShowCharges, ShowPointers and ShowLasers each set up one visual state, though
 * ShowCharges also shows the pointers.
 */
using UnityEngine;
using DG.Tweening;

public class MGLaserWheel : MonoBehaviour {
    public GameObject charge;

    GameObject[] lasers;
    GameObject[] pointers;
    Tween twn;
    public Transform root;

    void Awake() {
        if (root == null) root = transform;
        var quads = root.GetComponentsInChildren<BoxCollider2D>(true);
        lasers = new GameObject[quads.Length];
        pointers = new GameObject[quads.Length];
        for (int i = 0; i < quads.Length; i++) {
            lasers[i] = quads[i].gameObject;
            // Each collider's parent must have a child named LaserPainter, or Find returns null
            // and this line throws.
            pointers[i] = lasers[i].transform.parent.Find("LaserPainter").gameObject;
        }
        HideAll();
    }

    public void StartAnim() {
        HidePointers();
        HideLasers();
    }

    #region Manual Anim
    public void HideAll() {
        HideLasers(); 
        HidePointers();
        HideCharges();
    }

    public void ShowCharges() {
        SwitchCharges(true);
        SwitchLasers(false);
        SwitchPointers(true);
    }

    public void HideCharges() {
        SwitchCharges(false);
    }

    public void SwitchCharges(bool isOn) {
        charge.SetActive(isOn);
    }


    public void ShowPointers() {
        SwitchPointers(true);
        SwitchLasers(false);
        SwitchCharges(false);
    }

    public void HidePointers() {
        SwitchPointers(false);
    }

    public void ShowLasers() {
        SwitchLasers(true);
        SwitchPointers(false);
        SwitchCharges(false);
    }

    public void HideLasers() {
        SwitchLasers(false);
    }

    public void SwitchPointers(bool isOn) {
        foreach (var p in pointers) {
            p.SetActive(isOn);
        }
    }

    public void SwitchLasers (bool isOn) {
        foreach (var l in lasers) {
            l.SetActive(isOn);
        }
    }
    #endregion


}
