/*
 * Shows up to six reward cards in fixed slots. Each slot has an icon parent, a head texture, a
 * name label, a star grid and a chip sprite. HideIcon has to run first: it hides every slot, turns
 * all six chip sprites on or off together and sets the title. Each SetTextureN then shows slot N,
 * looks the card up by id, loads its head image, writes its name and calls SetStarN to fill that
 * slot's grid with one star per card star. The six SetTextureN and SetStarN pairs differ only in
 * which slot's fields they touch.
 */
using Engine.Utility;
using UnityEngine;

public class MostIconBoxContent : MonoBehaviour
{
    public UITexture m_pobjTextureIcon1;
    public UITexture m_pobjTextureIcon2;
    public UITexture m_pobjTextureIcon3;
    public UITexture m_pobjTextureIcon4;
    public UITexture m_pobjTextureIcon5;
    public UITexture m_pobjTextureIcon6;
    //标题

    public StringIDLabel m_pobjLabelTitle;
    //名字文字

    public UILabel m_pobjLabelName1;
    public UILabel m_pobjLabelName2;
    public UILabel m_pobjLabelName3;
    public UILabel m_pobjLabelName4;
    public UILabel m_pobjLabelName5;
    public UILabel m_pobjLabelName6;

    //iconbg父节点

    public Transform m_icon1;
    public Transform m_icon2;
    public Transform m_icon3;
    public Transform m_icon4;
    public Transform m_icon5;
    public Transform m_icon6;
    //星级
    public GridAutoCenter m_pobjGrid1;
    public GridAutoCenter m_pobjGrid2;
    public GridAutoCenter m_pobjGrid3;
    public GridAutoCenter m_pobjGrid4;
    public GridAutoCenter m_pobjGrid5;
    public GridAutoCenter m_pobjGrid6;


    /// <summary>
    /// Chip markers, switched as a set by HideIcon and never one slot at a time.
    /// </summary>
    public UISprite m_CardChip1;
    public UISprite m_CardChip2;
    public UISprite m_CardChip3;
    public UISprite m_CardChip4;
    public UISprite m_CardChip5;
    public UISprite m_CardChip6;

    /// <summary>
    /// Hides all six chip sprites, then shows all six again when cardChip is true, so the chips are
    /// all on or all off. Star grids are not emptied here, so stars added earlier stay under the
    /// hidden slots.
    /// </summary>
    public void HideIcon(bool cardChip)
    {
        m_CardChip1.gameObject.SetActive(false);
        m_CardChip2.gameObject.SetActive(false);
        m_CardChip3.gameObject.SetActive(false);
        m_CardChip4.gameObject.SetActive(false);
        m_CardChip5.gameObject.SetActive(false);
        m_CardChip6.gameObject.SetActive(false);

        if(cardChip)
        {
            m_CardChip1.gameObject.SetActive(true);
            m_CardChip2.gameObject.SetActive(true);
            m_CardChip3.gameObject.SetActive(true);
            m_CardChip4.gameObject.SetActive(true);
            m_CardChip5.gameObject.SetActive(true);
            m_CardChip6.gameObject.SetActive(true);
        }

        // Hiding every slot here is why HideIcon must come before the SetTextureN calls; if it ran
        // after them, it would hide the slots they had just shown.
        m_icon1.gameObject.SetActive(false);
        m_icon2.gameObject.SetActive(false);
        m_icon3.gameObject.SetActive(false);
        m_icon4.gameObject.SetActive(false);
        m_icon5.gameObject.SetActive(false);
        m_icon6.gameObject.SetActive(false);
        m_pobjLabelTitle.stringID = "congratulations1";
    }

    /// <summary>
    /// Looks the card up by id and builds the head path from info.CardId. num must parse as an int,
    /// because int.Parse throws otherwise. "0" shows only the card name; "3" shows the name, the
    /// localized cardChip string and 3 with no spaces between them.
    /// </summary>
    public void SetTexture1(string id, string num)
    {
        m_icon1.gameObject.SetActive(true);
        CardInfo info = Singleton<CardDataBase>.Instance.GetCardForID(id);
        string iconPath1 = Common.GetCardHeadPath(info.CardId);
        // The texture is assigned inside the load callback once the asset arrives. An asset that
        // is not a texture casts to null.
        ResourceSystem.Load(iconPath1, delegate(UnityEngine.Object asset)
        {
            this.m_pobjTextureIcon1.mainTexture = (asset as UnityEngine.Texture);

        });
        if (int.Parse(num) == 0)
        {
            m_pobjLabelName1.text = info.CardName;
        }
        else
        {
            m_pobjLabelName1.text = info.CardName + Singleton<LanguageSystem>.Instance.IDTable.GetUIString("cardChip") + num;
        }
        // The star count comes from the card record, not from the caller.
        this.SetStar1(info.Star);
    }

    /// <summary>
    /// Loads the star prefab and adds count copies under grid 1 at scale one and z -2, then
    /// recenters the grid once after all are added. Existing children are kept, so repeated calls
    /// on a slot add more stars. A count of 0 or less adds none but still recenters.
    /// </summary>
    public void SetStar1(int count)
    {
        DebugLog.Log("xxxxxxxxxxxxxxxxxxxxxxxxx" + count);
        ResourceSystem.Load("GUI/CommonWindows/SliderMessageBoxContent/Star", delegate (UnityEngine.Object prefab)
        {

            for (int i = 0; i < count; i++)
            {
                GameObject game = UnityEngine.Object.Instantiate(prefab) as GameObject;
                game.transform.parent = (this.m_pobjGrid1.transform);
                game.transform.localScale = UnityEngine.Vector3.one;
                game.transform.localPosition = new UnityEngine.Vector3(0, 0, -2);

            }
            m_pobjGrid1.RefreshPosition();

        });
    }



    /// <summary>
    /// Same steps as SetTexture1 for slot 2: show the icon parent, load the head image, write the
    /// name with the chip count when num is not zero, then add stars.
    /// </summary>
    public void SetTexture2(string id, string num)
    {
        m_icon2.gameObject.SetActive(true);
        CardInfo info = Singleton<CardDataBase>.Instance.GetCardForID(id);
        string iconPath1 = Common.GetCardHeadPath(info.CardId);
        ResourceSystem.Load(iconPath1, delegate(UnityEngine.Object asset)
        {
            this.m_pobjTextureIcon2.mainTexture = (asset as UnityEngine.Texture);

        });
        if (int.Parse(num) == 0)
        {
            m_pobjLabelName2.text = info.CardName;   
        }
        else
        {
            m_pobjLabelName2.text = info.CardName+Singleton<LanguageSystem>.Instance.IDTable.GetUIString("cardChip")+num;
        }
        
        this.SetStar2(info.Star);
    }

    /// <summary>
    /// Same as SetStar1, but the stars go under grid 2.
    /// </summary>
    public void SetStar2(int count)
    {
        ResourceSystem.Load("GUI/CommonWindows/SliderMessageBoxContent/Star", delegate (UnityEngine.Object prefab)
        {

            for (int i = 0; i < count; i++)
            {
                GameObject game = UnityEngine.Object.Instantiate(prefab) as GameObject;
                game.transform.parent = (this.m_pobjGrid2.transform);
                game.transform.localScale = UnityEngine.Vector3.one;
                game.transform.localPosition = new UnityEngine.Vector3(0, 0, -2);

            }
            m_pobjGrid2.RefreshPosition();

        });
    }

    /// <summary>
    /// Slot 3 version of SetTexture1. For example, num "0" leaves just the card name on
    /// m_pobjLabelName3.
    /// </summary>
    public void SetTexture3(string id, string num)
    {
        m_icon3.gameObject.SetActive(true);
        CardInfo info = Singleton<CardDataBase>.Instance.GetCardForID(id);
        string iconPath1 = Common.GetCardHeadPath(info.CardId);
        ResourceSystem.Load(iconPath1, delegate(UnityEngine.Object asset)
        {
            this.m_pobjTextureIcon3.mainTexture = (asset as UnityEngine.Texture);

        });
        if (int.Parse(num) == 0)
        {
            m_pobjLabelName3.text = info.CardName;
        }
        else
        {
            m_pobjLabelName3.text = info.CardName + Singleton<LanguageSystem>.Instance.IDTable.GetUIString("cardChip") + num;
        }
        this.SetStar3(info.Star);
    }

    /// <summary>
    /// Same as SetStar1, but the stars go under grid 3, which is recentered after the loop.
    /// </summary>
    public void SetStar3(int count)
    {
        ResourceSystem.Load("GUI/CommonWindows/SliderMessageBoxContent/Star", delegate (UnityEngine.Object prefab)
        {

            for (int i = 0; i < count; i++)
            {
                GameObject game = UnityEngine.Object.Instantiate(prefab) as GameObject;
                game.transform.parent = (this.m_pobjGrid3.transform);
                game.transform.localScale = UnityEngine.Vector3.one;
                game.transform.localPosition = new UnityEngine.Vector3(0, 0, -2);

            }
            m_pobjGrid3.RefreshPosition();

        });
    }

    /// <summary>
    /// Slot 4 version of SetTexture1. num must still be a parsable integer string.
    /// </summary>
    public void SetTexture4(string id, string num)
    {
        m_icon4.gameObject.SetActive(true);
        CardInfo info = Singleton<CardDataBase>.Instance.GetCardForID(id);
        string iconPath1 = Common.GetCardHeadPath(info.CardId);
        ResourceSystem.Load(iconPath1, delegate(UnityEngine.Object asset)
        {
            this.m_pobjTextureIcon4.mainTexture = (asset as UnityEngine.Texture);

        });
        if (int.Parse(num) == 0)
        {
            m_pobjLabelName4.text = info.CardName;
        }
        else
        {
            m_pobjLabelName4.text = info.CardName + Singleton<LanguageSystem>.Instance.IDTable.GetUIString("cardChip") + num;
        }
        this.SetStar4(info.Star);
    }

    /// <summary>
    /// Same as SetStar1, but the stars go under grid 4.
    /// </summary>
    public void SetStar4(int count)
    {
        ResourceSystem.Load("GUI/CommonWindows/SliderMessageBoxContent/Star", delegate (UnityEngine.Object prefab)
        {

            for (int i = 0; i < count; i++)
            {
                GameObject game = UnityEngine.Object.Instantiate(prefab) as GameObject;
                game.transform.parent = (this.m_pobjGrid4.transform);
                game.transform.localScale = UnityEngine.Vector3.one;
                game.transform.localPosition = new UnityEngine.Vector3(0, 0, -2);

            }
            m_pobjGrid4.RefreshPosition();

        });
    }

    /// <summary>
    /// Slot 5 version of SetTexture1. The icon parent is shown before the texture arrives.
    /// </summary>
    public void SetTexture5(string id, string num)
    {
        m_icon5.gameObject.SetActive(true);
        CardInfo info = Singleton<CardDataBase>.Instance.GetCardForID(id);
        string iconPath1 = Common.GetCardHeadPath(info.CardId);
        ResourceSystem.Load(iconPath1, delegate(UnityEngine.Object asset)
        {
            this.m_pobjTextureIcon5.mainTexture = (asset as UnityEngine.Texture);

        });
        if (int.Parse(num) == 0)
        {
            m_pobjLabelName5.text = info.CardName;
        }
        else
        {
            m_pobjLabelName5.text = info.CardName + Singleton<LanguageSystem>.Instance.IDTable.GetUIString("cardChip") + num;
        }
        this.SetStar5(info.Star);
    }

    /// <summary>
    /// Same as SetStar1, but the stars go under grid 5.
    /// </summary>
    public void SetStar5(int count)
    {
        ResourceSystem.Load("GUI/CommonWindows/SliderMessageBoxContent/Star", delegate (UnityEngine.Object prefab)
        {

            for (int i = 0; i < count; i++)
            {
                GameObject game = UnityEngine.Object.Instantiate(prefab) as GameObject;
                game.transform.parent = (this.m_pobjGrid5.transform);
                game.transform.localScale = UnityEngine.Vector3.one;
                game.transform.localPosition = new UnityEngine.Vector3(0, 0, -2);

            }
            m_pobjGrid5.RefreshPosition();

        });
    }

    /// <summary>
    /// Slot 6 version of SetTexture1. Its stars come from info.Star through SetStar6.
    /// </summary>
    public void SetTexture6(string id, string num)
    {
        m_icon6.gameObject.SetActive(true);
        CardInfo info = Singleton<CardDataBase>.Instance.GetCardForID(id);
        string iconPath1 = Common.GetCardHeadPath(info.CardId);
        ResourceSystem.Load(iconPath1, delegate(UnityEngine.Object asset)
        {
            this.m_pobjTextureIcon6.mainTexture = (asset as UnityEngine.Texture);

        });
        if (int.Parse(num) == 0)
        {
            m_pobjLabelName6.text = info.CardName;
        }
        else
        {
            m_pobjLabelName6.text = info.CardName + Singleton<LanguageSystem>.Instance.IDTable.GetUIString("cardChip") + num;
        }
        this.SetStar6(info.Star);
    }

    /// <summary>
    /// Same as SetStar1, but the stars go under grid 6, the last slot.
    /// </summary>
    public void SetStar6(int count)
    {
        ResourceSystem.Load("GUI/CommonWindows/SliderMessageBoxContent/Star", delegate (UnityEngine.Object prefab)
        {

            for (int i = 0; i < count; i++)
            {
                GameObject game = UnityEngine.Object.Instantiate(prefab) as GameObject;
                game.transform.parent = (this.m_pobjGrid6.transform);
                game.transform.localScale = UnityEngine.Vector3.one;
                game.transform.localPosition = new UnityEngine.Vector3(0, 0, -2);

            }
            m_pobjGrid6.RefreshPosition();

        });
    }







    /// <summary>
    /// Only logs the pause flag; no slot state changes.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        DebugLog.Log("OnApplicationPause = " + pause);
    }
}
