// Stands in for LitJson's JsonWriter and IJsonWrapper, the only LitJson types that src/LitJson names and does not hold.
namespace LitJson
{
	public class JsonWriter { }
	public interface IJsonWrapper { }
}
