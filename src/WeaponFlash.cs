/*
 * Muzzle flash combining a Light and a tinted material. OnEnable records the light's intensity and
 * hides both. Show restores full intensity and alpha. Update then fades both linearly to zero over
 * flashTime seconds and stops.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class WeaponFlash : MonoBehaviour
{
    private Light lightObject;
    /// <summary>
    /// Intensity read once on first enable and restored by each Show.
    /// </summary>
    private float lightInvensity;
    private Material material;
    private Color materialColor;
    public float flashTime = 0.1f;
    private float startTime;
    private bool isShow;
	
    /// <summary>
    /// Stores the light's set intensity on the first enable, then hides the light and the tint, so
    /// nothing shows until Show is called.
    /// </summary>
    void OnEnable ()
    {
        if (lightObject == null)
        {
            lightObject = GetComponent<Light>();
            lightInvensity = lightObject.intensity;
        }
        lightObject.intensity = 0f;

        // Renderer.material yields this renderer's own material instance, so tinting it leaves
        // other flashes unchanged.
        material = GetComponent<MeshRenderer>().material;
        materialColor = material.GetColor("_TintColor");
        materialColor.a = 0f;
        material.SetColor("_TintColor", materialColor);
    }

    public void Show()
    {
        lightObject.intensity = lightInvensity;
        materialColor.a = 1f;
        material.SetColor("_TintColor", materialColor);

        startTime = Time.time;
        isShow = true;
    }
	void Update ()
    {
	    if (isShow)
        {
            // For example, flashTime 0.1 and 0.05 s elapsed give factor 0.5, so alpha 0.5 and half
            // intensity.
            float factor = (Time.time - startTime) / flashTime;
            materialColor.a = 1f - factor;
            lightObject.intensity = lightInvensity * (1f - factor);
            material.SetColor("_TintColor", materialColor);
            // The fade ends once the full flashTime has passed. A new Show restarts it from full.
            if (factor >= 1f)
                isShow = false;
        }
	}
}
