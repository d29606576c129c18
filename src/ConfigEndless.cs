/*
 * Routes a level number to this object's spawner. The level goes to a SpawnEnemy if there is one,
 * otherwise to a SpawnRock. Only when neither exists is the HP of each child Enemy or Stone raised
 * directly. IsEndLess and IsEndLess2 route the same way but use different HP formulas.
 */
using UnityEngine;

public class ConfigEndless : MonoBehaviour {
    Transform mTransform;
    SpawnEnemy spawnEnemy;
    SpawnRock spawnRock;
    
	void Awake () {
        mTransform = transform;
	}
	
	public void IsEndLess(int check)
    {
        // Components are looked up on every call, so a spawner added after Awake is still found.
        spawnEnemy = GetComponent<SpawnEnemy>();
        spawnRock = GetComponent<SpawnRock>();
        if(spawnEnemy != null)
        {
            spawnEnemy.IsEndLess(check);
        }
        else
        {
            if(spawnRock != null)
            {
                spawnRock.IsEndLess(check);
            }
            else
            {
                UpBonus(check);
            }
        }
    }

    public void IsEndLess2(int check)
    {
        spawnEnemy = GetComponent<SpawnEnemy>();
        spawnRock = GetComponent<SpawnRock>();
        if(spawnEnemy != null)
        {
            spawnEnemy.IsEndLess2(check);
        }
        else if(spawnRock != null)
        {
            spawnRock.IsEndLess2(check);
        }
        else
        {
            UpBonus2(check);
        }
    }

    void UpBonus(int lvl)
    {
        // Every ten levels add 3 and the units digit is subtracted: lvl 25 gives 10 + 3 - 5 = 8,
        // and lvl 10 gives 10.
        int hpBonus = 10 + (lvl / 10 - 1) * 3 - lvl % 10;
        
        for (int i = 0; i < mTransform.childCount; i++)
        {
            // A child holding both components only gets the Enemy bonus; children with neither are
            // skipped.
            if (mTransform.GetChild(i).GetComponent<Enemy>() != null)
            {
                mTransform.GetChild(i).GetComponent<Enemy>().UpHp(hpBonus);
            }
            else if (mTransform.GetChild(i).GetComponent<Stone>() != null)
            {
                mTransform.GetChild(i).GetComponent<Stone>().UpHp(hpBonus);
            }
        }
    }

    void UpBonus2(int lvl)
    {
        // Every four levels add 4 and the remainder is subtracted twice: lvl 9 gives 8 - 2 = 6,
        // and lvl 3 gives 0 - 6 = -6.
        int hpBonus = (lvl / 4) * 4 - 2 * (lvl % 4);

        for (int i = 0; i < mTransform.childCount; i++)
        {
            if (mTransform.GetChild(i).GetComponent<Enemy>() != null)
            {
                mTransform.GetChild(i).GetComponent<Enemy>().UpHp(hpBonus);
            }
            else if (mTransform.GetChild(i).GetComponent<Stone>() != null)
            {
                mTransform.GetChild(i).GetComponent<Stone>().UpHp(hpBonus);
            }
        }
    }

    
}
