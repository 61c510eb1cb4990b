/*
 * Serializable list of payment products that can be enumerated directly and looked up by
 * PaymentId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PaymentsProductListModel : BaseModel<PaymentsProductListModel>, IEnumerable<PaymentsProductModel>
{
    public List<PaymentsProductModel> products;

    public PaymentsProductListModel () : base ()
    {
        this.products = new List<PaymentsProductModel> ();
    }

    /// <summary>
    /// Both the non-generic and generic enumerators hand out the products list's own enumerator.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator ()
    {
        return (this.products as IEnumerable).GetEnumerator ();
    }

    public IEnumerator<PaymentsProductModel> GetEnumerator ()
    {
        return (this.products as IEnumerable<PaymentsProductModel>).GetEnumerator ();
    }

    /// <summary>
    /// Matches the enum's integer value against each product id and returns the first hit, or null
    /// when none matches.
    /// </summary>
    public PaymentsProductModel this[PaymentId id]
    {
        get
        {
            return this.products.Find (delegate(PaymentsProductModel model)
            {
                return model.id == (int)id;
            }

            );
        }
    }
}
