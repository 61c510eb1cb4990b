/*
 * Serializable product entry; isSale is stored as an int, not a bool.
 */
using System;

[Serializable]
public class PaymentsProductModel : BaseModel<PaymentsProductModel>
{
    public int id;
    public string productId;
    public int isSale;
}
