/*
 * Holds an enemy's stats: hit points, bonus drop chance, score on death, firing timing and loop,
 * type, and shield delay. SetInfo copies its arguments in.
 */
using UnityEngine;

public class EnemyObject
{
    public int hp;
    public bool dropBonus;
    public int percentBonus;
    public int pointForDie;
    public bool boss;
    public float speedBullet;
    public float delayStartFire;
    public bool isFire;
    public bool isLoop;
    public float timeLoop;
    public int typeEnemy;
    public bool isShield;
    public float timeDelayShield;

    public void SetInfo(int hp,int percentDrop,int point, float delayFireStart, float speedBullet, bool isFire, bool isLoop, float timeLoop,int type,bool isShield,float timeDelayShield)
    {
        this.hp = hp;
        // Set to true on every call regardless of the arguments; percentBonus carries the actual
        // chance.
        dropBonus = true;
        percentBonus = percentDrop;
        pointForDie = point;
        this.speedBullet = speedBullet;
        this.isFire = isFire;
        this.isLoop = isLoop;
        this.timeLoop = timeLoop;
        this.isShield = isShield;
        this.timeDelayShield = timeDelayShield;
        this.delayStartFire = delayFireStart;
        this.typeEnemy = type;   
    }
}
