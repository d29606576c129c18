/*
 * Draws a beam with a LineRenderer every frame, and also in the editor through ExecuteInEditMode.
 * UpdateBeam takes the start from startObj or the transform and the end from endObj, sets a width
 * scaled by widthMult, and lays either one vertex per chain node or two vertices from start to
 * end. It then stretches the texture to the beam's length and scrolls it. With useMatInstance,
 * Awake gives the line its own copy of the material; otherwise scaling and scrolling change the
 * shared material. Chain nodes are switched on and off together with the component.
 */
using UnityEngine;
using DG.Tweening;

[ExecuteInEditMode]
public class LineBeamAnimator : MonoBehaviour {

    public bool executeInEditMode;

    public bool reversed;
    public bool useMatInstance;

    public Transform[] chainNodes;
    public bool autoArc = false;

    public bool updateStartPos = true;
    public bool updateEndPos = true;
    public bool updateSize = true;

    public Transform impact;

    public Vector3 startPos;
    public Transform startObj;
    public Vector3 endPos;
    public Transform endObj;

    public float textureScrollSpeed = 8.0f;
    public float textureLengthScale = 3.0f;
    public float widthMult = 1.0f;

    public float maxMult = 3.0f;
    public float minWidth = 1.5f;
    public float maxWidth = 3.0f;

    public LineRenderer line;

    Material matInstance;

    void Update () {
        UpdateBeam();
    }

    void Awake() {
        line = GetComponent<LineRenderer>();
       
        if(useMatInstance && matInstance == null) {
            matInstance = new Material(line.sharedMaterial);
            line.material = matInstance;
        }
    }

    void OnEnable() {
        if(chainNodes.Length > 0) {
            for(int i = 0; i < chainNodes.Length; i++) {
                chainNodes[i].gameObject.SetActive(true);
            }
        }
        UpdateBeam();
    }

    void OnDisable() {
        if(chainNodes.Length > 0) {
            for(int i = 0; i < chainNodes.Length; i++) {
                chainNodes[i].gameObject.SetActive(false);
            }
        }
    }

    public void UpdateBeam () {
        if(startObj != null) {
            transform.position = startObj.position;
        }

        if(updateStartPos) {
            startPos = transform.position;
        }

        if(updateEndPos) {
            if(endObj != null) {
                endPos = endObj.position;
            }
        }

        // The width rises linearly from minWidth at widthMult 1 to maxWidth at widthMult equal to
        // maxMult. With the defaults (1.5, 3, 3) the step is 0.75, so widthMult 2 gives 2.25. A
        // maxMult of 1 or less keeps the width at minWidth.
        float widthDiff = maxMult > 1 ? (maxWidth - minWidth) / (maxMult - 1) : 0;

        if(updateSize) {
            float width = minWidth + widthDiff * (widthMult - 1);
            line.SetWidth(width, width);
        }

        float length = 0f;
        if(chainNodes.Length > 1) {
            line.SetVertexCount(chainNodes.Length);
            // Integer division spreads the nodes over up to 180 degrees: 4 nodes step by 60, while
            // 8 nodes step by 25.
            float degDiff = 180 / (chainNodes.Length - 1);
            for(int i = 0; i < chainNodes.Length; i++) {
                if(autoArc) {
                    // The arc point's x is halved, which makes the arc narrower than it is tall.
                    Vector2 pos = MGUtils.PointOnArc(2f, i * degDiff);
                    pos.x *= 0.5f;
                    chainNodes[i].localPosition = pos;
                }
                // Vertices take the nodes' world positions, and the length adds up the distances
                // between neighbouring nodes.
                line.SetPosition(i, chainNodes[i].position);

                if(i > 0) {
                    length += (chainNodes[i-1].position - chainNodes[i].position).magnitude;
                }
            }
        } else {
            line.SetVertexCount(2);
            // Reversed swaps the vertex order, so the texture is laid from the end point toward
            // the start.
            if(reversed) {
                line.SetPosition(0, endPos);
                line.SetPosition(1, startPos);
            } else {
                line.SetPosition(0, startPos);
                line.SetPosition(1, endPos);
            }
            length = (startPos - endPos).magnitude;
        }


        // The impact object goes to endPos even when chain nodes shape the line.
        if(impact != null) {
            impact.transform.position = endPos;
        }

        if(matInstance != null) {
            if(textureLengthScale > 0f) {
                // The texture repeats once every textureLengthScale units; a beam 9 units long
                // with scale 3 tiles it 3 times.
                matInstance.mainTextureScale = new Vector2(length / textureLengthScale, 1);
            }
            if(textureScrollSpeed != 0f) {
                // The offset moves back by textureScrollSpeed each second.
                matInstance.mainTextureOffset -= new Vector2(Time.deltaTime * textureScrollSpeed, 0);
            }
        } else {
            if(textureLengthScale > 0f) {
                // Without an instance this changes the shared material, and with it every renderer
                // that uses it.
                line.sharedMaterial.mainTextureScale = new Vector2(length / textureLengthScale, 1);
            }
            if (textureScrollSpeed != 0f)
            {
                line.sharedMaterial.mainTextureOffset -= new Vector2(Time.deltaTime * textureScrollSpeed, 0);
            }
        }
    }
}
