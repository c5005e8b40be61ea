// The patterns ChatMessage masks with "*": web and mail addresses and other advert text.
// None of them reaches into the link markup a chat line writes (<a href="event:user_10002##Name">).
public static class ChatRex
{
    public const string reg_en1 = @"(?i)\b(?:https?|ftp)://[^\s<>""]+";                           // http://...
    public const string reg_en2 = @"(?i)\bwww\.[^\s<>""]+";                                         // www....
    public const string reg_en3 = @"[\w.+-]+@[\w-]+(?:\.[\w-]+)+";                                   // mail
    public const string reg_en4 = @"(?i)\b[\w-]+\.(?:com|net|org|info|biz|ru|cn|io|gg)\b";          // site.com
    public const string reg_en5 = @"(?i)\b[\w-]+\s*[(\[]?\s*dot\s*[)\]]?\s*(?:com|net|org|ru)\b";   // site dot com
    public const string reg_en6 = @"(?<![\w#])\+?\d(?:[\s-]?\d){7,}";                               // phone numbers
    public const string reg_en7 = @"(?i)\b(?:skype|icq|qq|whatsapp|telegram|viber|wechat)\s*[:：]?\s*[\w.-]+";
    public const string reg_en8 = @"\b(?:cheap|sell(?:ing)?|buy(?:ing)?)\s+(?:gold|gems?|diamonds?|accounts?)\b";
    public const string reg_en9 = @"\b(?:visit|go to|check out)\s+(?:my|our)\s+(?:site|shop|store|page)\b";
}
