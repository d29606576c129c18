/*
 * Pressing Space writes the Enemy settings of every child of this object as a JSON array. The file
 * goes to Resources/DataEnemy under Application.dataPath, as a .txt named after this GameObject,
 * and it replaces any existing file of that name.
 */
using UnityEngine;
using DG.Tweening;
using System.IO;
using System.Text;
using LitJson;


public class CreateDataChicken : MonoBehaviour {
    Transform mTransform;

    private void Awake()
    {
        mTransform = transform;
    }

    void GoWrite()
    {
        GroupStone groupStone = new GroupStone();
        // Parsing "[]" gives an empty JSON array, so each Add appends one enemy object.
        JsonData jd = JsonMapper.ToObject("[]");
        JsonWriter data = new JsonWriter(new StringBuilder());
        for(int i = 0; i < mTransform.childCount; i++)
        {
            // Every child is expected to carry an Enemy component; its fields are read without a
            // null check.
            Enemy enemy = mTransform.GetChild(i).GetComponent<Enemy>();
            JsonData dt = new JsonData();
            dt["Hp"] = enemy.hp;
            // Some keys differ from the field names, such as isDrop from dropBonus, point from
            // pointForDie and timeDelayShield from delayTimeShield. Anything reading the file must
            // use the key names.
            dt["isDrop"] = enemy.dropBonus;
            dt["percentDrop"] = enemy.percentBonus;
            dt["point"] = enemy.pointForDie;

            dt["isFire"] = enemy.isFire;
            dt["isLoop"] = enemy.isLoop;
            dt["timeLoop"] = enemy.timeLoop;
            dt["delayStartFire"] = enemy.delayStartFire;
            dt["speedBullet"] = enemy.speedBullet;
            dt["typeEnemy"] = enemy.typeEnemy;

            dt["isShield"] = enemy.isShield;
            dt["timeDelayShield"] = enemy.delayTimeShield;
            jd.Add(dt);
        }
        WriteJson(gameObject.name, jd);
    }
    private void Update()
    {
        if(Input.GetKeyUp(KeyCode.Space))
        {
            GoWrite();
        }
    }

    public void WriteJson(string to_fileName_dot_json, JsonData content)
    {
        string path = Application.dataPath + "/Resources/DataEnemy/" + to_fileName_dot_json + ".txt";
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        StreamWriter streamWriter = File.CreateText(path);
        streamWriter.Write(content.ToJson());
        streamWriter.Close();
    }
}
