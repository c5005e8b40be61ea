using UnityEngine;

/// <summary>A row of star sprites (its children): setStarNum(n) shows the first n and hides the rest.</summary>
public class StarNumManager : MonoBehaviour
{
    public void setStarNum(int num)
    {
        for (int i = transform.childCount; i < num; i++)
        {
            GameObject star = new GameObject("Star" + (i + 1));
            star.AddComponent<UISprite>().spriteName = "star";
            star.transform.parent = transform;
        }
        for (int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).gameObject.SetActive(i < num);
    }
}
