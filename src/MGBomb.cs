/*
 * When Explode is called, spawns the explosion prefab from the pool at the bomb's position and
 * deactivates the container, which is the bomb itself unless one is set.
 */
using UnityEngine;

public class MGBomb : MonoBehaviour
{
	public MGBombDetonator detonator;
	public Transform prefabExplosion;
	public GameObject container;

	private void Awake()
	{
		if(container == null)
		{
			container = gameObject;
		}
	}

	public void Explode()
	{
		if(prefabExplosion != null)
		{
			PoolUtils.Spawn(prefabExplosion, transform.position, Quaternion.identity);
		}
		container.SetActive(false);
	}
}
