using UnityEngine;

// Chat area: the chat line carries NGUIHTML beside ChatMessage.
static partial class Prefabs
{
    static partial void AddChat()
    {
        Extra["Chat/ChatMessage"] = go => go.AddComponent<NGUIHTML>();
    }
}
