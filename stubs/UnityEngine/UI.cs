// Stand-in for the Unity engine: uGUI's Text (UnityEngine.UI), holding the text the game sets.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
	}
}
