/*
 * Animates water by scrolling the main texture of this renderer's shared material over time. If
 * the material uses another shader, it is replaced by a Transparent/Diffuse one that keeps the
 * texture. Each frame the offset comes from elapsed time times the U and V speeds, along with the
 * tint and tiling; on destroy the offset is zeroed and tiling set back to 20.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class WaterAnimation : MonoBehaviour {

	public float USpeed = 0.1f;
	
	public float VSpeed = 0.1f;
	
	public Color color = new Color(1.0f,1.0f,1.0f,0.3f);
	
	public float Scale = 30.0f;
	
	private bool mAvailable = false;
	
	private const string SHADER_NAME = "Transparent/Diffuse";
	
	private Texture mTexture = null;
	
	void Start ()
	{
		// Without a renderer the component stays inactive and Update does nothing.
		if(!gameObject.renderer)
		{
			mAvailable = false;
			return;
		}
		
		mTexture = gameObject.renderer.sharedMaterial.mainTexture;
		if(gameObject.renderer.sharedMaterial.shader.name != SHADER_NAME)
		{				
			gameObject.renderer.sharedMaterial = new Material(Shader.Find(SHADER_NAME));
			gameObject.renderer.sharedMaterial.mainTexture = mTexture;
		}
				
		mAvailable = true;		
	
		gameObject.renderer.sharedMaterial.mainTextureOffset = Vector2.zero;
		gameObject.renderer.sharedMaterial.mainTextureScale = Vector2.one * 20;
	}
	
	void Update ()
	{
		if(!mAvailable)
			return;
		
		float t = Time.time;
		
		// Because the shared material is changed, every renderer using it scrolls together.
		gameObject.renderer.sharedMaterial.mainTextureOffset = new Vector2(t * USpeed, t * VSpeed);
		gameObject.renderer.sharedMaterial.color = color;
		gameObject.renderer.sharedMaterial.mainTextureScale = new Vector2(Scale, Scale);
	}
	
	void OnDestroy()
	{
		if(!gameObject.renderer)
			return;
		
		gameObject.renderer.sharedMaterial.mainTextureOffset = Vector2.zero;
		gameObject.renderer.sharedMaterial.mainTextureScale = Vector2.one * 20;
	}
}
