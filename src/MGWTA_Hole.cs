/*
 * Opens and closes one hole, tweening its item and two particle effects in or out. Open starts a
 * countdown from the game's keep-open range times its duration multiplier, and Update counts it
 * down. When the countdown runs out while the item is untaken and worth points, the combo is
 * cancelled before the hole closes. Close resets the countdown and, once its shrink tween ends,
 * removes the hole from the game's opened list.
 */
using DG.Tweening;
using UnityEngine;

public class MGWTA_Hole : MonoBehaviour {

	public MGWTA_HoleItem holeItem;
	public bool isOpen;
	public float fullSize = 0.35f;
    public float animDur = 0.3f;
    public ParticleSystem psOpen, psClose;

	Tween twnItem, twnPsOpen, twnPsClose;

	private float timeTillClose = -1f;

    private void Update() {
		if(timeTillClose > 0f) {
			timeTillClose -= Time.deltaTime;
		}
		else {
			// Minus one marks an idle hole, so only a countdown that just passed zero reaches
			// here, e.g. 0.01 minus a 0.02 frame gives -0.01.
			if(timeTillClose > -1f) {
				if(!holeItem.isTaken && holeItem.holeItemData.score > 0) {
					Debug.Log("<color=red>CANCEL COMBO: CLOSE</color>");
					MGWhackThemAll.instance.CancelCombo(transform.position);
				}
				Close();
			}
		}
	}

	public void Open() {
		isOpen = true;
		// Killing the earlier tweens stops a finishing close animation from later hiding the
		// freshly shown item.
		MGUtils.KillTween(twnItem);
		MGUtils.KillTween(twnPsOpen);
		MGUtils.KillTween(twnPsClose);
		psOpen.Play();
		holeItem.gameObject.SetActive(true);
		twnItem = holeItem.transform.DOScale(1f, animDur * 1.5f).SetEase(Ease.OutElastic);
		twnPsOpen = psOpen.transform.DOScale(fullSize, animDur * 1.5f).SetEase(Ease.OutElastic);
		twnPsClose = psClose.transform.DOScale(0.001f, animDur).OnComplete(() => psClose.Stop());
		timeTillClose = MGWhackThemAll.instance.holeKeepOpenDur.GetRandomWithin() * MGWhackThemAll.instance.durMult;
		holeItem.SetRandomHoleItem();
	}

	public void Close() {
		isOpen = false;
		MGUtils.KillTween(twnItem);
		MGUtils.KillTween(twnPsOpen);
		MGUtils.KillTween(twnPsClose);
		twnItem = holeItem.transform.DOScale(0.001f, animDur).OnComplete(() => holeItem.gameObject.SetActive(false));
		twnPsOpen = psOpen.transform.DOScale(0.001f, animDur).OnComplete(() => {
			psOpen.Stop();
			MGWhackThemAll.instance.openedHoles.RemoveSafely(this);
		});
		psClose.Play();
		twnPsClose = psClose.transform.DOScale(fullSize, animDur);
		timeTillClose = -1f;
	}

	private void OnDisable() {
		// Resetting the countdown keeps a re-enabled hole from closing itself on its first frame.
		timeTillClose = -1f;
	}

	public void OnItemTaken() {
		Close();
	}

}
