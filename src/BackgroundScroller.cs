/*
 * Keeps a background locked to the main camera's x and y at its own depth, and scrolls its main
 * texture by the camera position times parallaxRate to give a parallax effect.
 */
using UnityEngine;

public class BackgroundScroller : MonoBehaviour 
{
    public float parallaxRate;
    
    Renderer _renderer;
    Transform cameraTransform;
    Transform _transform;
	
    void Start()
    {
        _transform = transform;
        _renderer = renderer;
        cameraTransform = Camera.main.transform;
    }

    /// <summary>
    /// LateUpdate runs after every Update, so camera moves made in Update are already applied.
    /// </summary>
    void LateUpdate() 
    {
        //Keep background in camera
        Vector3 cameraPosition = cameraTransform.position;
        _transform.position = new Vector3(cameraPosition.x, cameraPosition.y, _transform.position.z);
        
        //Apply parallax
        Vector2 offset = new Vector2(cameraTransform.position.x * parallaxRate, cameraTransform.position.y * -parallaxRate);
        _renderer.material.SetTextureOffset("_MainTex", offset);
    }
}
