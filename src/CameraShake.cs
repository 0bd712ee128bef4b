using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public Transform camTransform;

    /// <summary>
    /// Any value above zero starts a shake lasting that many seconds.
    /// </summary>
    public float shakeDuration;

    // How much the camera shakes.
    public float shakeAmount = 0.7f;

    public float decreaseFactor = 1.0f;

    Vector3 originalPos;

    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = transform;
        }
    }

    // Start runs after every Awake, so the resting place is the one the scene has settled on.
    void Start()
    {
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        if (shakeDuration > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            // Counts down scaled by decreaseFactor, e.g. 0.5 with factor 1 lasts half a second.
            shakeDuration -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shakeDuration = 0f;
            camTransform.localPosition = originalPos;
        }
    }
}
