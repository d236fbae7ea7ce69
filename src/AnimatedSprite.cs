/*
 * Plays a flip-book animation on this object's renderer by stepping through frames, where each
 * frame is a texture plus a pixel rectangle inside it. Start builds the frame list from the
 * parallel textures and sources arrays and shows frame 0. FixedUpdate then advances one frame each
 * time frameDelay seconds pass, on either the scaled or the real-time clock. NextFrame changes the
 * material texture only when the frame uses a different one, and turns the rectangle into
 * normalized UV offset and scale.
 */
using UnityEngine;

public class AnimatedSprite : GameScript 
{
    public Texture2D[] textures;
    public Vector4[] sources;
    public TextureMapG[] frames;
    public float frameDelay;
    public bool deactivateOnComplete;
    public bool animate = true;
    public bool ignoreTimeScale;
    
	protected int currentFrame;
	protected float startTime;
	
	public void Start()
	{
        // frames is rebuilt from textures every time Start runs, and sources needs at least as
        // many entries as textures.
        frames = new TextureMapG[textures.Length];

        for (int i = 0; i < textures.Length; i++)
        {
            frames[i] = new TextureMapG();
            frames[i].Texture = textures[i];
            // The Vector4 holds x, y, width and height in pixels.
            frames[i].Source = new Rect(sources[i].x, sources[i].y, sources[i].z, sources[i].w);
        }
        
        // NextFrame advances before drawing, so the first frame shown is index 0.
        currentFrame = -1;
        NextFrame();

		startTime = CurrentTime;
	}

	void FixedUpdate()
	{
		if (isScriptActive && animate) 
		{
			if (CurrentTime - startTime >= frameDelay)
			{
				NextFrame();
				startTime = CurrentTime;
			}
		}
	}
    
    public void NextFrame()
    {

        currentFrame++;
        // After the last frame the index wraps to 0; deactivation happens only at this wrap.
        if (currentFrame >= frames.Length)
        {
            currentFrame = 0;
            if (deactivateOnComplete)
            {
                gameObject.SetActive(false);
            }
        }
        
        if (renderer.material.mainTexture != frames[currentFrame].Texture)
        {
            renderer.material.mainTexture = frames[currentFrame].Texture;
        }
        
        float textureWidth = frames[currentFrame].Texture.width;
        float textureHeight = frames[currentFrame].Texture.height;
        
        //Calculate offset
        Vector2 offset = new Vector2(frames[currentFrame].Source.x, frames[currentFrame].Source.y);
        offset.x = offset.x / textureWidth;
        offset.y = offset.y / textureHeight;
        
        //Calculate scale
        Vector2 scale = new Vector2(frames[currentFrame].Source.width, frames[currentFrame].Source.height);
        // A zero size means the whole texture on that axis: a width of 64 on a 256-wide texture
        // gives 0.25, and a width of 0 gives 1.
        scale.x = scale.x == 0 ? 1 : scale.x / textureWidth;
        scale.y = scale.y == 0 ? 1 : scale.y / textureHeight;
        
        renderer.sharedMaterial.mainTextureOffset = offset;
        renderer.sharedMaterial.mainTextureScale = scale;
    
    }
    
    float CurrentTime
    {
		get
		{
			if (ignoreTimeScale) 
			{
				return Time.realtimeSinceStartup;
			}

			return Time.time;
		}
	}
}
