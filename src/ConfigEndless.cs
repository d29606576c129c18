using UnityEngine;

public class ConfigEndless : MonoBehaviour {
    Transform mTransform;
    SpawnEnemy se;
    SpawnRock sr;
    
	void Awake () {
        mTransform = transform;
	}
	
	public void IsEndLess(int check)
    {
        se = GetComponent<SpawnEnemy>();
        sr = GetComponent<SpawnRock>();
        if(se != null)
        {
            se.IsEndLess(check);
        }
        else
        {
            if(sr != null)
            {
                sr.IsEndLess(check);
            }
            else
            {
                UpBonus(check);
            }
        }
    }

    public void IsEndLess2(int check)
    {
        se = GetComponent<SpawnEnemy>();
        sr = GetComponent<SpawnRock>();
        if(se != null)
        {
            se.IsEndLess2(check);
        }
        else if(sr != null)
        {
            sr.IsEndLess2(check);
        }
        else
        {
            UpBonus2(check);
        }
    }

    void UpBonus(int lvl)
    {
        int temp = 10 + (lvl / 10 - 1) * 3 - lvl % 10;
        
        for (int i = 0; i < mTransform.childCount; i++)
        {
            if (mTransform.GetChild(i).GetComponent<Enemy>() != null)
            {
                mTransform.GetChild(i).GetComponent<Enemy>().UpHp(temp);
            }
            else if (mTransform.GetChild(i).GetComponent<Stone>() != null)
            {
                mTransform.GetChild(i).GetComponent<Stone>().UpHp(temp);
            }
        }
    }

    void UpBonus2(int lvl)
    {
        int temp = (lvl / 4) * 4 - 2 * (lvl % 4);

        for (int i = 0; i < mTransform.childCount; i++)
        {
            if (mTransform.GetChild(i).GetComponent<Enemy>() != null)
            {
                mTransform.GetChild(i).GetComponent<Enemy>().UpHp(temp);
            }
            else if (mTransform.GetChild(i).GetComponent<Stone>() != null)
            {
                mTransform.GetChild(i).GetComponent<Stone>().UpHp(temp);
            }
        }
    }

    
}
