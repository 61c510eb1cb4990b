/*
 * Serializable result carrying only whether the user's age is set.
 */
using System;

[Serializable]
public class UserAgeMyModel : BaseModel<UserAgeMyModel>
{
    public bool isSet;
}
