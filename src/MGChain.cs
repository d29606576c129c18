/*
 * Builds a physical chain of linkCount nodes hanging from the hook body and redraws a LineRenderer
 * through every node each frame. Start runs Generate before any Update draws.
 */
using UnityEngine;

public class MGChain : MonoBehaviour
{
    public int linkCount = 10;
    public Transform lastNode;
    public LineRenderer lr;
    public GameObject nodePrefab;
    public Rigidbody2D hook;
    public Transform[] nodes;
    private Vector3[] points;

    void Start()
    {
        Generate();
    }

    void Update()
    {
        DrawChain();
    }

    public void DrawChain()
    {
        for (int i = 0; i < nodes.Length; ++i)
        {
            points[i] = nodes[i].position;
        }

        lr.SetPositions(points);
    }

    public void Generate()
    {
        Rigidbody2D lastNode = hook;
        // nodes[0] is the hook itself, and each new node's HingeJoint2D connects to the body
        // before it. So linkCount 10 gives 11 nodes and 11 line points.
        nodes = new Transform[linkCount + 1];
        points = new Vector3[nodes.Length];
        lr.positionCount = nodes.Length;
        nodes[0] = hook.transform;

        for (int i = 0; i < linkCount; ++i)
        {
            GameObject newNodeObj = GameObject.Instantiate(nodePrefab, transform);
            newNodeObj.GetComponent<HingeJoint2D>().connectedBody = lastNode;
            lastNode = newNodeObj.GetComponent<Rigidbody2D>();
            nodes[i + 1] = newNodeObj.transform;
        }
        this.lastNode = nodes[nodes.Length - 1];
    }
}
