namespace LitJson
{
    //Conditions of the State Machine
    internal enum Condition
    {
        /// <summary>
        /// No values are assigned, so members are numbered from zero in declaration order.
        /// </summary>
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}
