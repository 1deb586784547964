/*
 * Draws two segments between assigned transforms as gizmos and logs, every frame, what
 * Tool.Math.Intersect returns for them.
 */
using UnityEngine;

public class TestMf : MonoBehaviour
{
    public Transform a0;
    public Transform a1;
    public Transform b0;
    public Transform b1;

    void OnDrawGizmos()
    {
        if(a0 != null && a1 != null)
            Gizmos.DrawLine(a0.position, a1.position);

        if (b0 != null && b1 != null)
            Gizmos.DrawLine(b0.position, b1.position);
    }

    void Update()
    {
        Debug.Log(Tool.Math.Intersect(a0.position, a1.position, b0.position, b1.position));
    }
}
