/// <summary>
/// Contract for objects advanced by a parameterless Update call.
/// </summary>
public interface IController
{

	void Update ();
}
