/*
 * A serializable model type that declares no fields of its own.
 */
using System;

[Serializable]
public class InformationModel : BaseModel<InformationModel>
{
}
