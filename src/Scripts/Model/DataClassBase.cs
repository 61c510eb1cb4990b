/// <summary>
/// An empty base class with no fields or behaviour of its own.
/// </summary>
public class DataClassBase
{
}
