/*
 * Serializable record with an int type, an account string and a password-set flag.
 */
using System;

[Serializable]
public class RegisterModel : BaseModel<RegisterModel>
{
    public int type;
    public string account;
    public bool isSetPassword;
}
