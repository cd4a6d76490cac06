/*
 * Turns this object toward a target, by default the transform of the camera that draws its layer,
 * through a coroutine started in Start. Each step slerps part of the way to the look rotation and
 * is skipped within lookOffset. Setting look to true restarts the loop; setting it false lets the
 * loop exit at its next check.
 */
using UnityEngine;
using System.Collections;

public class LookAtCamera : MonoBehaviour {
    public Transform target;
    Transform t;
    public float speed = 8;
	public float lookOffset = 0.1f;
    public float refreshRate = 0.1f;
    bool _look = true;
    public bool look {
        get { return _look; }
        set {
            _look = value;
            if (_look) {
                // Stopping first keeps two loops from running at once.
                StopAllCoroutines();
                Initialize();
            }
        }
    }

    private void Awake()
	{
        t = transform;
        if (target == null) {
            target = NGUITools.FindCameraForLayer(gameObject.layer).transform;
        }
    }

	private void Start()
	{
        Initialize();
    }

    private void Initialize() {
        if (target == null) return;

        if (refreshRate == 0) {
            StartCoroutine(_LookAtEveryFrame());
        } else {
            StartCoroutine(_LookAtWithRefreshRate());
        }
    }

    void LookAt() {
        Vector3 lookDir = target.position - t.position;
        float dist = lookDir.magnitude;
        // Skipping also keeps a zero direction away from LookRotation when the positions coincide.
        // Example: speed 8 and refreshRate 0.1 give a slerp factor of 0.8 per step.
        if (dist > lookOffset) {
            Quaternion lookAt = Quaternion.LookRotation(lookDir);
            // Scaled by the time one step covers: a frame, or the refresh rate in the timed loop.
            t.rotation = Quaternion.Slerp(t.rotation, lookAt, speed * Mathf.Max(Time.deltaTime, refreshRate));
        }
    }

    IEnumerator _LookAtWithRefreshRate() {
        while (_look) {
            LookAt();
            yield return new WaitForSeconds(refreshRate);
        }
    }

    IEnumerator _LookAtEveryFrame() {
        while (_look) {
            LookAt();
            yield return new WaitForEndOfFrame();
        }
    }
}
