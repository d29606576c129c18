/*
 * Serializable snapshot of a Transform holding both its local and world position, rotation and
 * scale, captured together by GetData and written back by SetData in either local or world mode.
 */
using UnityEngine;

[System.Serializable]
public class MGData_Transform 
{
    public Vector3 localPosition;
    public Quaternion localRotation;
    public Vector3 localScale;

    public Vector3 position;
    public Quaternion rotation;
    public Vector3 lossyScale;

    public void GetData (Transform fromTransform)
    {
        localPosition = fromTransform.localPosition;
        localRotation = fromTransform.localRotation;
        localScale = fromTransform.localScale;

        position = fromTransform.position;
        rotation = fromTransform.rotation;
        lossyScale = fromTransform.lossyScale;
    }

    public void SetData (Transform toTransform, bool isLocal = true)
    {
        // World mode restores localScale because Unity's lossyScale is read-only; lossyScale is
        // kept only as captured data.
        if (isLocal)
        {
            toTransform.localPosition = localPosition;
            toTransform.localRotation = localRotation;
            toTransform.localScale = localScale;
        }
        else
        {
            toTransform.position = position;
            toTransform.rotation = rotation;
            toTransform.localScale = localScale;
        }
    }

    public MGData_Transform(Transform fromTransform)
    {
        GetData(fromTransform);
    }

    /// <summary>
    /// Leaves every field at its default until GetData is called.
    /// </summary>
    public MGData_Transform()
    {

    }
}
