/*
 * Loads the prefab "Effect/" + name, instantiates it and hands the copy's Effect component to the
 * callback; ResourceSystem.Load calls back at once, so the callback runs before Create returns.
 */
using UnityEngine;

/// <summary>A visual effect made from the prefab "Effect/" + name.</summary>
public class Effect : MonoBehaviour
{
    public delegate void OnEffectCreate(Effect effect);

    public static void Create(string name, OnEffectCreate callback)
    {
        ResourceSystem.Load("Effect/" + name, delegate(Object asset)
        {
            GameObject go = Instantiate(asset) as GameObject;
            Effect effect = go.GetComponent<Effect>();
            if (effect == null)
            {
                // A prefab without the component gets one added, so the callback still receives an
                // Effect.
                effect = go.AddComponent<Effect>();
            }
            callback(effect);
        });
    }
}
