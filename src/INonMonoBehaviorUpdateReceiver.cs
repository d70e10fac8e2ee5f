//
// these objects should be instantiated by the root MonoBehavior
//
public interface INonMonoBehaviorUpdateReceiver
{
	/// <summary>
	/// This is not a MonoBehaviour, so Unity never calls this Update by itself.
	/// </summary>
	void Update();	
}
