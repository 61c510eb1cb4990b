/*
 * Serializable pair of item list and MyModel; items starts empty, my starts null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PresentAcceptModel : BaseModel<PresentAcceptModel>
{
    public List<ItemModel> items;
    public MyModel my;

    public PresentAcceptModel () : base ()
    {
        this.items = new List<ItemModel> ();
    }
}
