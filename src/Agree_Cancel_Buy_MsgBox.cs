/// <summary>
/// The agree-or-cancel box of a purchase: the same box as Cancel_Buy_MsgBox under the name its prefab carries.
/// </summary>
public class Agree_Cancel_Buy_MsgBox : Cancel_Buy_MsgBox
{
}
