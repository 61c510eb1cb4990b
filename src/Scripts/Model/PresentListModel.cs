/*
 * Holds a serializable list of PresentModel entries and lets callers run foreach over the model
 * itself, since both enumerators come from the same list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class PresentListModel : BaseModel<PresentListModel>, IEnumerable<PresentModel>
{
    public List<PresentModel> presents;

    public PresentListModel () : base ()
    {
        this.presents = new List<PresentModel> ();
    }

    IEnumerator IEnumerable.GetEnumerator ()
    {
        return this.presents.GetEnumerator ();
    }

    public IEnumerator<PresentModel> GetEnumerator ()
    {
        return this.presents.GetEnumerator ();
    }
}
