/*
 * On start, writes every child Stone of this object as a JSON array to Resources/DataRockWave
 * under Application.dataPath, in a .txt named after the GameObject. Each entry keeps the child's
 * local x and turns its local height into a start delay.
 */
using UnityEngine;

using DG.Tweening;
using System.IO;
using System.Text;
using LitJson;

public class CreateDataRock : MonoBehaviour {
    Transform mTransform;
    // Use this for initialization
    private void Awake()
    {
        mTransform = transform;
    }
    void Start () {
        GoWrite();
    }

    void GoWrite()
    {
        GroupStone groupStone = new GroupStone();
        JsonData jd = JsonMapper.ToObject("[]");
        JsonWriter data = new JsonWriter(new StringBuilder());
        for (int i = 0; i < mTransform.childCount; i++)
        {
            // StoneObject only stages the values; the JSON entry below is built from its fields.
            StoneObject so = new StoneObject();
            Stone stone = mTransform.GetChild(i).GetComponent<Stone>();
            so.x = mTransform.GetChild(i).localPosition.x;
            so.percentDrop = stone.percentBonus;
            so.isDrop = stone.dropBonus;
            so.point = stone.pointForDie;
            // type is derived from the drop percentage divided by 5, not read from the stone.
            so.type = stone.percentBonus/5;
            so.hp = stone.hp;
            so.speed = stone.speed;
            // The delay is the child's height above local y 8 divided by its speed: a child at y
            // 12 with speed 2 gets (12 - 8) / 2 = 2.
            so.delayTime = (mTransform.GetChild(i).localPosition.y - 8) / so.speed;

            JsonData dt = new JsonData();
            dt["x"] = so.x;
            dt["percentDrop"] = so.percentDrop;
            dt["isDrop"] = so.isDrop;
            dt["point"] = so.point;
            dt["type"] = so.type;
            dt["hp"] = so.hp;
            dt["speed"] = so.speed;
            dt["delayTime"] = so.delayTime;
            jd.Add(dt);
        }
        WriteJson(gameObject.name, jd);
    }

    public void WriteJson(string to_fileName_dot_json, JsonData content)
    {
        //只一次性写入fileName中，会清除以前的数据
        string path = Application.dataPath + "/Resources/DataRockWave/"+ to_fileName_dot_json + ".txt";
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        StreamWriter streamWriter = File.CreateText(path);
        streamWriter.Write(content.ToJson());
        streamWriter.Close();
    }
}
