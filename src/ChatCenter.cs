public class ChatCenter
{
    // One chat as the server sends it (chat.php?do=GetChats).
    public class Chat
    {
        public int counter;
        public string channelName;      // sys, world, legion, wisper, Country
        public bool bIsSystem;
        public bool bNeedChannelName;
        public string srcUID;
        public string srcName;
        public string dstName;          // a whisper's target uid
        public Common.ChatMessageType type;
        public bool bBroadCast;
        public string content;
    }
}
