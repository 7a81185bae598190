/*
 * Exposes two Shader references as public fields for other code to read.
 */
using UnityEngine;

public class ShaderHolder : MonoBehaviour {

	public Shader _maskedSpriteWorldCoordsShader;
	public Shader _maskedUnlitWorldCoordsShader;
}
