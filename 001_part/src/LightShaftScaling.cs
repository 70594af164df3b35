using System;

/// <summary>
/// Added to each shaft by LightShaftGenerator, which sets these fields. Stretches the shaft
/// (local Z scale) along its forward axis up to the first collider, at most MaxDistance and,
/// with SourceRange, at most the light's range. With SampleColor it takes the colour of what
/// lies behind it, towards its light.
/// </summary>
[Serializable]
public class LightShaftScaling : UnityEngine.MonoBehaviour
{
    public float MaxDistance;
    public UnityEngine.Light LightSource;
    public bool SourceRange;
    // Colour sampling settings, copied from the generator; not used for the length.
    // Sample once on the first Update with StaticSample, else every Update.
    public bool SampleColor;
    public float SampleDistance;
    public bool StaticSample;
    // Measure once on the first Update, then keep that length.
    public bool StaticLightShafts;

    private bool measured;
    private bool sampled;

    public LightShaftScaling()
    {
        MaxDistance = 10;
        SampleDistance = 3;
    }

    public virtual void Update()
    {
        if (this.SampleColor && !(this.StaticSample && this.sampled))
        {
            this.sampleColor();
        }

        if (this.StaticLightShafts && this.measured)
        {
            return;
        }

        float length = this.MaxDistance;
        if (this.SourceRange && this.LightSource != null && this.LightSource.range < length)
        {
            length = this.LightSource.range;
        }

        UnityEngine.RaycastHit hit;
        if (UnityEngine.Physics.Raycast(this.transform.position, this.transform.forward, out hit, length))
        {
            length = hit.distance;
        }

        UnityEngine.Vector3 scale = this.transform.localScale;
        scale.z = length;
        this.transform.localScale = scale;
        this.measured = true;
    }

    // Casts back towards the light, up to SampleDistance; the first renderer met gives this
    // shaft's own material its colour.
    private void sampleColor()
    {
        UnityEngine.RaycastHit hit;
        if (UnityEngine.Physics.Raycast(this.transform.position, -this.transform.forward, out hit, this.SampleDistance))
        {
            UnityEngine.Renderer behind = hit.collider.GetComponent<UnityEngine.Renderer>();
            if (behind != null)
            {
                this.GetComponent<UnityEngine.Renderer>().material.SetColor("_ShaftColor", behind.sharedMaterial.color);
            }
        }
        this.sampled = true;
    }
}
