/// <summary>The deck being edited on the deck screen.</summary>
public class EditCardModel : Singleton<EditCardModel>
{
    public string CurrentEditCardGroupId;
}
