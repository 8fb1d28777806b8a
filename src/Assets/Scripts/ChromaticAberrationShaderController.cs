/*
 * Runs a screen-space material over every rendered frame, in the editor as well, and drives its
 * `_Dispersion` float from an input value. The input is scaled against `maxValue` and clamped to
 * the range 0 to 0.2.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ChromaticAberrationShaderController : MonoBehaviour
{
    public Material screenEffect;
    public float maxValue = 1f;
    
    protected float dispersion;
    public float Dispersion
    {
        get
        {
            return dispersion;
        }
        set
        {
            dispersion = value;
            
            // Out-of-range values are clamped instead of rejected.
            if (value <= 0)
            {
                dispersion = 0;
            }
            if (value >= 0.2f)
            {
                dispersion = 0.2f;
            }
        }
    }
    
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, screenEffect);
    }

    public void ChangeDispersion(float value)
    {
        var temp = dispersion;

        // The magnitude maps 0 to `maxValue` onto 0 to 0.2. With `maxValue` 1, -0.5 becomes 0.1,
        // while 2 becomes 0.4 and is clamped to 0.2.
        value = Mathf.Abs(value) * 0.2f / maxValue;

        Dispersion = value;
        
        // Leaves the material untouched when the clamped value has not changed.
        if(dispersion == temp)
            return;

        screenEffect.SetFloat("_Dispersion", Dispersion);
    }
}
