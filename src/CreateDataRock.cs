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
            StoneObject so = new StoneObject();
            Stone temp = mTransform.GetChild(i).GetComponent<Stone>();
            so.x = mTransform.GetChild(i).localPosition.x;
            so.percentDrop = temp.percentBonus;
            so.isDrop = temp.dropBonus;
            so.point = temp.pointForDie;
            so.type = temp.percentBonus/5;
            so.hp = temp.hp;
            so.speed = temp.speed;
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
        string str = Application.dataPath + "/Resources/DataRockWave/"+ to_fileName_dot_json + ".txt";
        if (File.Exists(str))
        {
            File.Delete(str);
        }
        StreamWriter streamWriter = File.CreateText(str);
        streamWriter.Write(content.ToJson());
        streamWriter.Close();
    }
}
