/*
 * Serializable plain record of one string and two int fields.
 */
using System;
using UnityEngine;
[Serializable]
public class DataBestSale
{
    public string outOfDate;
    public int type;
    public int typeDevice;

}
