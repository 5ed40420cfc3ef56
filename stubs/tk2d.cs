// Stand-ins for 2D Toolkit's tk2dTextMesh and tk2dSprite: components that hold what they would draw.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text = string.Empty;
}

public class tk2dSprite : MonoBehaviour {
	public Color color = Color.white;
}
