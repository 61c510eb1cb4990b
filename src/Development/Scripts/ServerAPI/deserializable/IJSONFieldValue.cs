/*
 * Contract for values that turn themselves into a JSON string.
 */
using LitJson;

public interface IJSONFieldValue {
	string Serialize();
}
