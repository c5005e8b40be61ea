using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its active children out in one row, centred on its own origin.</summary>
public class GridAutoCenter : MonoBehaviour
{
    public float cellWidth = 30f;

    public void RefreshPosition()
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf)
                list.Add(child);
        for (int i = 0; i < list.Count; i++)
        {
            Vector3 pos = list[i].localPosition;
            list[i].localPosition = new Vector3((i - (list.Count - 1) / 2f) * cellWidth, pos.y, pos.z);
        }
    }
}
