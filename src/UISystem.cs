using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI root: opens screens (layers) and message boxes from prefabs under "GUI/", keeps them in order and shows the
/// loading mask while a screen waits for its data.
/// </summary>
public class UISystem : MonoBehaviour
{
    public enum Layer
    {
        Layer_Normal,
        Layer_MessageBox,
        Layer_MessageBox_High,
    }

    public class LoadOperation
    {
        public bool bInLoading;
    }

    public delegate void OnLayerCreate(GameObject layer);

    public static UISystem Instance;

    private List<GameObject> m_layers = new List<GameObject>();
    private List<GameObject> m_boxes = new List<GameObject>();
    private List<GameObject> m_loading = new List<GameObject>();
    private GameObject m_loadingMask;

    void Awake()
    {
        Instance = this;
        m_loadingMask = new GameObject("Loading");
        m_loadingMask.transform.parent = transform;
        m_loadingMask.SetActive(false);
    }

    private GameObject Create(string path, float z)
    {
        GameObject go = null;
        ResourceSystem.Load("GUI/" + path, delegate(Object prefab)
        {
            go = Instantiate(prefab) as GameObject;
        });
        go.name = path.Substring(path.LastIndexOf('/') + 1);
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(0, 0, z);
        return go;
    }

    /// <summary>
    /// Opens a screen over the current one, which is hidden until this one goes Backward. The screen gets
    /// OnLoad(LoadOperation) before the callback; if it sets bInLoading the mask stays up until OnLoadOK.
    /// </summary>
    public void CreateLayer(string path, OnLayerCreate callback = null)
    {
        if (m_layers.Count > 0)
        {
            m_layers[m_layers.Count - 1].SetActive(false);
        }
        GameObject layer = Create(path, -10 * m_layers.Count);
        m_layers.Add(layer);
        LoadOperation op = new LoadOperation();
        layer.SendMessage("OnLoad", op, SendMessageOptions.DontRequireReceiver);
        if (op.bInLoading)
        {
            ShowLoading(layer);
        }
        if (callback != null)
        {
            callback(layer);
        }
    }

    public void CreateMessageBox(string path, OnLayerCreate callback)
    {
        CreateMessageBox(path, Layer.Layer_MessageBox, callback);
    }

    /// <summary>
    /// Opens a box over every screen; boxes of the high layer stand in front of the others.
    /// </summary>
    public void CreateMessageBox(string path, Layer layer, OnLayerCreate callback)
    {
        GameObject box = Create(path, -1000 * (int)layer - m_boxes.Count);
        m_boxes.Add(box);
        if (callback != null)
        {
            callback(box);
        }
    }

    /// <summary>
    /// Closes a box opened by CreateMessageBox; anything else is left alone.
    /// </summary>
    public void DestroyMessageBox(GameObject box)
    {
        if (m_boxes.Remove(box))
        {
            OnLoadOK(box);
            Destroy(box);
        }
    }

    /// <summary>
    /// Closes the screen and shows the one under it again.
    /// </summary>
    public void Backward(GameObject layer)
    {
        if (!m_layers.Remove(layer))
        {
            return;
        }
        OnLoadOK(layer);
        Destroy(layer);
        if (m_layers.Count > 0)
        {
            m_layers[m_layers.Count - 1].SetActive(true);
        }
    }

    public void ShowLoading(GameObject go)
    {
        m_loading.Add(go);
        m_loadingMask.SetActive(true);
    }

    public void OnLoadOK(GameObject go)
    {
        m_loading.RemoveAll(x => x == go);
        m_loadingMask.SetActive(m_loading.Count > 0);
    }

    public void BroadcastMessage(string methodName)
    {
        BroadcastMessage(methodName, null);
    }

    /// <summary>
    /// Sends the message to every open screen and box and everything under them.
    /// </summary>
    public void BroadcastMessage(string methodName, object value)
    {
        List<GameObject> open = new List<GameObject>(m_layers);
        open.AddRange(m_boxes);
        foreach (GameObject go in open)
        {
            go.BroadcastMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }
    }
}
