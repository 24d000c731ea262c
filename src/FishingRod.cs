/*
 * Bends a chain of rod transforms toward a target. Initialized, called from Start, wraps each
 * Transform in a Node with a width weight. Each frame, Slide offsets every node from its
 * OriginalPos toward the target. Key A stops sliding and shakes once; key B resumes sliding.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishingRod : MonoBehaviour
{
    public List<Transform> _nodes = new List<Transform>();
    private List<Node> _scrNodes = new List<Node>();

    private Vector3 _startPos;
    private Vector3 _endPos;

    public GameObject target;

    bool testShake = false;

    bool testIsSlide = false;

    void Start()
    {
        Initialized();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            testIsSlide = true;
            testShake = true;
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            testIsSlide = false;
            testShake = false;
        }

        if (!testShake)
        {
            Slide(target.transform.localPosition);
        }

        if (testIsSlide)
        {
            testIsSlide = false;
            Shake();
        }
    }

    public void Initialized()
    {
        int count = _nodes.Count;
        _startPos = _nodes[0].transform.localPosition;
        _endPos = _nodes[_nodes.Count - 1].transform.localPosition;
        float allf = (_endPos - _startPos).magnitude;
        // Weights are sampled at even steps along the rod, so 5 nodes over length 8 give x = 0, 2,
        // 4, 6, 8; this needs at least two nodes.
        float eachf = allf / (count - 1);

        for (int i = 0; i < _nodes.Count; i++)
        {
            Node node = new Node();
            node.Width = GetWidth(i * eachf, allf);
            node.Init(_nodes[i]);
            _scrNodes.Add(node);
        }
    }

    void Slide(Vector3 targetPos)
    {
        int count = _scrNodes.Count;
        Node node = _scrNodes[count - 1];

        Vector3 offset = targetPos - node.OriginalPos;

        for (int i = 0; i < count; i++)
        {
            // The shift is scaled by i/count and by width, so the first node stays put and the
            // last moves only (count-1)/count of the offset.
            _scrNodes[i].mLocalPostion = _scrNodes[i].OriginalPos + (float)(i) / count * offset * _scrNodes[i].Width;
        }
    }

    /// <summary>
    /// A curve rising from 0 at the base to 1 at the tip (x = l), with 5/16 at half length.
    /// </summary>
    public static float GetWidth(float x, float l)
    {
        return Mathf.Pow(x, 2) * (3 * l - x) / (2 * Mathf.Pow(l, 3));
    }

    void Shake()
    {
        foreach (Node item in _scrNodes)
        {
            item.Shake();
        }
        _scrNodes[3].Shake();
    }
}
