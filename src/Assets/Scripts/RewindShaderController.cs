/*
 * Applies a full-screen material to every rendered frame, in edit mode too, and exposes four of
 * its float parameters as properties. Each setter stores the value and immediately writes it to
 * the matching shader property. `OnEnable` pushes the serialized field values through those
 * setters. Values changed directly on the public fields, such as from the inspector, reach the
 * material only when this happens.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RewindShaderController : MonoBehaviour
{ 
    public Material screenEffect;

    public float colorDistortion = 0.5f;
    public float velocityLines = 15f;

    public float horizontalDistortion = 64f;
    public float verticalDistortion = 128f;

    public float ColorDistortion
    {
        get
        {
            return colorDistortion;
        }
        set
        {
            colorDistortion = value;
            screenEffect.SetFloat("_ColorDistortion", colorDistortion);
        }
    }
    
    public float VelocityLines
    {
        get
        {
            return velocityLines;
        }
        set
        {
            velocityLines = value;
            screenEffect.SetFloat("_VelocityLines", velocityLines);
        }
    }

    public float HorizontalDistortion
    {
        get
        {
            return horizontalDistortion;
        }
        set
        {
            horizontalDistortion = value;
            screenEffect.SetFloat("_HorizontalDistortion", horizontalDistortion);
        }
    }

    public float VerticalDistortion
    {
        get
        {
            return verticalDistortion;
        }
        set
        {
            verticalDistortion = value;
            screenEffect.SetFloat("_VerticalDistortion", verticalDistortion);
        }
    }

    /// <summary>
    /// Assigning each field to its own property has no effect on the value. It exists to run the
    /// setters and sync the material.
    /// </summary>
    private void OnEnable()
    {
        ColorDistortion = colorDistortion;
        VelocityLines = velocityLines;
        HorizontalDistortion = horizontalDistortion;
        VerticalDistortion = verticalDistortion;
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // `screenEffect` must be assigned, or the blit has no material to apply.
        Graphics.Blit(source, destination, screenEffect);
    }
}
