// Stand-in for the engine's standard-assets image effect GrayscaleEffect: a plain component, nothing drawn.
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour
{
	public Shader shader;
}
