/*
 * Serializable holder whose type is a raw int; AgeLimitType numbering starts at 1.
 */
using System;

[Serializable]
public class UserAgeCheckModel : BaseModel<UserAgeCheckModel>
{
    public int type;

    public enum AgeLimitType
    {
        NONE = 1,
        UNDER_THIRTEEN = 2,
        UNDER_TWENTY = 3,
        STOPPER = 4
    }
}
