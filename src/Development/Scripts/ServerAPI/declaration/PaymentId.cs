/// <summary>
/// Payment IDs with explicit values, where NONE is 0 and so equals the default value.
/// </summary>
public enum PaymentId
{
	NONE       = 0,
	LIFE       = 1,
	UNLOCK     = 2,
	TIME       = 3,
	BULLET     = 4,
	SLOW       = 5,
	LASER      = 6,
	YELLOW     = 7,
	RED        = 8,
	GREEN      = 9,
	YELLOW_P   = 10,
	RED_P      = 11,
	GREEN_P    = 12,
};
