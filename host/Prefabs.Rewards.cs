using UnityEngine;

static partial class Prefabs
{
    static partial void AddRewards()
    {
        // Award row: the card texture and the stars are off until a card or rune award shows them.
        Extra["Award/AwardPrefab"] = go =>
        {
            Find(go, "m_uitexCardTex").SetActive(false);
            Find(go, "m_StarNumManager").SetActive(false);
        };
        // Reward panel: the count and honor labels are off until their setters show them; the description wraps.
        Extra["CommonWindows/MessageBoxContent"] = go =>
        {
            UILabel discp = Find(go, "m_pobjLabelDiscp").GetComponent<UILabel>();
            discp.lineWidth = 300;
            discp.maxLineCount = 2;
            Find(go, "m_pobjLabelCount").SetActive(false);
            Find(go, "m_Honor").SetActive(false);
        };
        // Six-card panel: each slot's background m_iconN holds that slot's texture, name, stars and chip sprite.
        Extra["CommonWindows/MostIconBoxContent"] = go =>
        {
            for (int i = 1; i <= 6; i++)
            {
                Transform icon = Find(go, "m_icon" + i).transform;
                Find(go, "m_CardChip" + i).GetComponent<UISprite>().spriteName = "card_chip";
                foreach (string c in new[] { "m_pobjTextureIcon", "m_pobjLabelName", "m_pobjGrid", "m_CardChip" })
                    Find(go, c + i).transform.parent = icon;
            }
        };
        // One star of a rating, as the reward panels add them under their grids.
        Extra["CommonWindows/SliderMessageBoxContent/Star"] = go => go.AddComponent<UISprite>().spriteName = "star";
    }
}
