/*
 * Serializable product record with ids, a product string, an int isSale, and a count.
 */
using System;

[Serializable]
public class UserStatusProductModel : BaseModel<UserStatusProductModel>
{
    public int id;
    public string productId;
    public int isSale;
    public int itemId;
    public int count;
}
