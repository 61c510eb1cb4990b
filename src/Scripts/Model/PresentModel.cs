/*
 * Serializable present entry; myPresentType holds a raw int, and PRESENT_TYPE numbers its members
 * 1, 2 and 3.
 */
using System;

[Serializable]
public class PresentModel : BaseModel<PresentModel>
{
    public enum PRESENT_TYPE
    {
        TYPE_ITEM = 1,
        TYPE_ITEM_SET,
        TYPE_MONEY
    }

    public int id;
    public int myPresentType;
    public int myPresentId;
    public string presentText;
}
