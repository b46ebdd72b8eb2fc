/*
 * Shakes the camera while UnitCreate.meteorCount is nonzero, moving it to a new random offset
 * about every 0.04 seconds. When the count reaches zero it puts the camera back at the position
 * recorded in OnEnable.
 */
using System.Collections;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public static CameraShake instance;

    public Transform camTransform;

    public float shake;
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    private Vector3 originalPos;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }

    public void ShakeCamera()
    {
        StartCoroutine(ShakeTime());
    }

    private void OnEnable()
    {
        // OnEnable runs after Awake, so camTransform is already filled in here.
        originalPos = camTransform.localPosition;
    }

    IEnumerator ShakeTime()
    {
        yield return new WaitForSeconds(0.04f);
        if (UnitCreate.instance.meteorCount != 0)
        {
            // insideUnitSphere also offsets z, by up to shakeAmount (0.7 by default).
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
            // shake goes down by frame time times decreaseFactor, but only meteorCount decides
            // when the shaking stops.
            shake -= Time.deltaTime * decreaseFactor;
            StartCoroutine(ShakeTime());
        }
        else
        {
            shake = 0f;
            camTransform.localPosition = originalPos;
        }
    }

    void FixedUpdate()
    {
    }
}
