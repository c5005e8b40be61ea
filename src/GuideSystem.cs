using System.Collections.Generic;

public enum GuideCondition
{
    ClickButtonBack,
    EnterCardRuneGroup,
}

/// <summary>
/// The tutorial's hook: screens report what the player did. The tutorial itself is not in this project, so the events
/// are only recorded.
/// </summary>
public class GuideSystem
{
    public List<GuideCondition> m_listEvents = new List<GuideCondition>();

    public void OnEvent(GuideCondition condition)
    {
        m_listEvents.Add(condition);
    }
}
