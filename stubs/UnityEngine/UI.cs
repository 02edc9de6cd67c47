// Stand-in for Unity's UI and scene management (UnityEngine.UI, UnityEngine.SceneManagement, which
// can't be had here): the members the game's scripts call.
namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}

	public class Image : Component {
		public Color color = new Color(1, 1, 1, 1);
	}
}

namespace UnityEngine.SceneManagement { }
