/*
 * A model with only the inherited error and maintenance lists.
 */
using System;

[Serializable]
public class EmptyModel : BaseModel<EmptyModel>
{
}
