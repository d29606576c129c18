/*
 * Shows one to three star objects for a rating, hiding all of them first and then centring the
 * visible ones. Two stars sit at local x = ±20, and three sit at -40, 0 and 40.
 */
using UnityEngine;

public class StarOfLevel : MonoBehaviour {
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;

	/// <summary>
	/// Any value other than 1, 2 or 3, including 0, leaves every star hidden.
	/// </summary>
	public void Show(int star)
	{
		HiddenAll ();
		if (star == 1) {
			star1.SetActive (true);
			star1.transform.localPosition = Vector3.zero;
		} else if (star == 2) {
			star1.SetActive (true);
			star1.transform.localPosition = new Vector3 (20, 0, 0);
			star2.SetActive (true);
			star2.transform.localPosition = new Vector3 (-20, 0, 0);
		} else if (star == 3) {
			star1.SetActive (true);
			star1.transform.localPosition = new Vector3 (0, 0, 0);
			star2.SetActive (true);
			star2.transform.localPosition = new Vector3 (-40, 0, 0);
			star3.SetActive (true);
			star3.transform.localPosition = new Vector3 (40, 0, 0);
		}
	}

	void HiddenAll()
	{
		star1.SetActive (false);
		star2.SetActive (false);
		star3.SetActive (false);
	}
}
