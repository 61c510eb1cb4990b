/*
 * Holds one achievement's data in public mutable fields, with no methods, validation or defaults
 * beyond zero and null.
 */
using System;

public class Achievement
{
	public string ID;
	public int Type;
	public string Name;
	public int State;
	public string Description;
	public int CurrentSteps;
	public int TotalSteps;
	public string RevealedImageUri;
	public string UnlockedImageUri;
	public int FormattedCurrentSteps;
	public int FormattedTotalSteps;
}
