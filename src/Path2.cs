/*
 * Holds an ordered list of waypoint transforms and draws the path between them in the editor.
 */
using UnityEngine;

public class Path2 : MonoBehaviour
{
    public Transform[] pointA;

    public bool isDebug = true;
    public float Radius = 2.0f;

    public float Length
    {
        get
        {
            return pointA.Length;
        }
    }
    /// <summary>
    /// 지정된 인덱스 경로상의 포인트를 리턴한다.
    /// </summary>
    public Vector3 GetPoint(int index)
    {
        // An index outside 0 to Length-1 throws IndexOutOfRangeException.
        return pointA[index].transform.position;
    }

    void OnDrawGizmos()
    {
        if (!isDebug)
            return;
        for (int i = 0; i < pointA.Length; ++i)
        {
            // n points give n-1 red segments; zero or one point draws nothing.
            if (i + 1 < pointA.Length)
            {
                Debug.DrawLine(pointA[i].transform.position,
                    pointA[i + 1].transform.position, Color.red);
            }
        }
    }
}
