/*
 * Relays camera movement to child ParallaxLayer objects: Start subscribes Move to the camera's
 * onCameraTranslate event and gathers the layers, then each event forwards its delta to every
 * gathered layer.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ParallaxBackground : MonoBehaviour
{
    public ParallaxCamera parallaxCamera;
    List<ParallaxLayer> parallaxLayers = new List<ParallaxLayer>();

    // Use this for initialization
    void Start()
    {
        if (parallaxCamera == null)
        {
            // Falls back to the main camera's ParallaxCamera, so Camera.main must exist when no
            // camera is assigned.
            parallaxCamera = Camera.main.GetComponent<ParallaxCamera>();
        }
            
        if (parallaxCamera != null)
        {
            parallaxCamera.onCameraTranslate += Move;
        }
            
        
        SetLayers();
    }

    void SetLayers()
    {
        // Clearing first keeps layers from being added twice if this runs again.
        parallaxLayers.Clear();
        for (int i = 0; i < transform.childCount; ++i)
        {
            ParallaxLayer layer = transform.GetChild(i).GetComponent<ParallaxLayer>();
            if (layer != null)
            {
                layer.name = "Layer-" + i;
                parallaxLayers.Add(layer);
            }
        }
    }

    void Move(float delta)
    {
        foreach (ParallaxLayer layer in parallaxLayers)
        {
            layer.Move(delta);
        }
    }
}
