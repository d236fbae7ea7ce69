/*
 * Swaps an object's material from inactive to active once its linked Checkpoint is fully charged,
 * checking each frame. With no checkpoint assigned, it shows as active at once. After activating,
 * it disables itself so Update stops running.
 */
using UnityEngine;

public class CheckpointActivatedObject : MonoBehaviour {

    bool activated;
    public Checkpoint activatingCheckpoint;
    public Material inactiveMaterial;
    public Material activeMaterial;
    
    void Start()
    {
        if (activatingCheckpoint)
        {
            if (inactiveMaterial)
            {
                renderer.sharedMaterial = inactiveMaterial;
            }
        }
        else
        {
            activated = true;
            if (activeMaterial)
            {
                renderer.sharedMaterial = activeMaterial;
            }
            enabled = false;
        }
    }
        
    void Update() 
    {
        if (!activated && activatingCheckpoint != null && activatingCheckpoint.fullyCharged)
        {
            activated = true;
            if (activeMaterial)
                renderer.sharedMaterial = activeMaterial;
            enabled = false;
        }
    }
}
