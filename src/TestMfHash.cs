/*
 * On start, logs that a list removes a Vector2 by value equality (count 0) and that == on two
 * equal vectors gives "same".
 */
using System.Collections.Generic;
using UnityEngine;

public class TestMfHash : MonoBehaviour
{
    void Start ()
    {
        var list = new List<Vector2>();
        list.Add(new Vector2(1, 2));
        list.Remove(new Vector2(1, 2));

        Debug.Log(list.Count);
        Debug.Log(new Vector2(2, 1) == new Vector2(2, 1)  ? "same" : "dif");
    }

    void Update () {
	
	}
}
