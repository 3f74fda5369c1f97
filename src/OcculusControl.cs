/*
 * Drives a third-person camera rig from the headset pose. LateUpdate sets the rotation of the
 * pivot (this transform) from the pose returned by OVRManager. It then casts a ray backwards
 * against the occlusion mask and pulls every child transform in along local z, so the camera stays
 * in front of blocking geometry. If the hit is closer than minZoom, the cat's renderers also fade
 * through cameraDistanceToFadeLevel. SetupComponent fills the pivot, camera and renderer
 * references itself.
 */
using UnityEngine;
using FullInspector;

public class OcculusControl : SetupableBehaviour {

    /// <summary>
    /// Camera pivot
    /// </summary>
    [InspectorTooltip("Camera pivot")]
    public Transform cameraPivot;
    
    /// <summary>
    /// The resting camera distance, taken once in Awake. Later pull-ins never change it, so the
    /// camera returns to it once nothing blocks the view.
    /// </summary>
    float currentZoomLevel;

    /// <summary>
    /// Cat's main camera
    /// </summary>
    [InspectorTooltip("Cat's main camera")]
    public Transform mainCamera;


    /// <summary>
    /// This value lengthens the cast and is then subtracted from the hit distance. The camera
    /// therefore stops this far short of the hit: a hit at 0.9 gives a zoom of 0.7.
    /// </summary>
    protected float CAMERA_CAST_OFFSET = 0.2f;

    /// <summary>
    /// Control the mesh fading when camera comes too close
    /// </summary>
    [InspectorTooltip("Control the mesh fading when camera comes too close")]
    public AnimationCurve cameraDistanceToFadeLevel = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));

    //Restriction
    [InspectorTooltip("(Horizontal, Vertical, Zoom)")]
    [InspectorHeader("Restrictions")]
    [InspectorComment("To allow character to fade out when camera comes close, ensure that the shaders used are Transparent with ZWrite enabled")]
    public Vector3 rotateSpeed = Vector3.one;
    public float maxVerticleAngle = 60;
    public float minVerticleAngle = -60;

    /// <summary>
    /// All the renderers that the cat are using
    /// </summary>
    [InspectorTooltip("All the renderers that the cat are using")]
    public Renderer[] renderers;
    public float minZoom = 0.3f;
    public float maxZoom = 1;

    /// <summary>
    /// Layer that will block camera vision
    /// </summary>
    [Tooltip("Layer that will block camera vision")]
    public LayerMaskHolder occlusiveMask;

    // Use this for initialization
    protected override void Awake () {
        base.Awake();
        // A camera at local z of -1 gives a resting zoom of 1.
        currentZoomLevel = Mathf.Abs(mainCamera.localPosition.z);
	}
	
	// Update is called once per frame
	protected void LateUpdate () {
        OVRPose headPose = OVRManager.display.GetHeadPose();
        cameraPivot.rotation = headPose.orientation;

        Ray ray = new Ray(cameraPivot.position, -cameraPivot.forward);
        RaycastHit rayCastHit;


        float fadePercentage;

        // Casts backwards from the pivot; with zoom 1 and offset 0.2 it checks 1.2 units behind.
        // If nothing is hit, the children go back to the starting zoom and the cat is opaque.
        if (Physics.Raycast(ray, out rayCastHit, currentZoomLevel + CAMERA_CAST_OFFSET, occlusiveMask.layerMask))
        {
            float distance = (cameraPivot.position - rayCastHit.point).magnitude;

            // A hit at 0.4 gives newZoom 0.2. With minZoom 0.3, fadePercentage is 1 - 0.2/0.3,
            // about 0.33, which is then mapped through the curve to an alpha.
            if (distance - CAMERA_CAST_OFFSET < minZoom)
            {
                float newZoom = distance - CAMERA_CAST_OFFSET;
                // Iterating a Transform visits its direct children, so the camera and any siblings
                // under the pivot move together.
                foreach (Transform tf in transform)
                {
                    tf.localPosition = new Vector3(tf.localPosition.x, tf.localPosition.y, -newZoom);
                }
                fadePercentage = 1 - newZoom / minZoom;
                SetCharacterTransparent(Mathf.Clamp01(cameraDistanceToFadeLevel.Evaluate(fadePercentage)));
            }
            else if(distance - CAMERA_CAST_OFFSET < currentZoomLevel)
            {
                float newZoom = distance - CAMERA_CAST_OFFSET;
                foreach (Transform tf in transform)
                {
                    tf.localPosition = new Vector3(tf.localPosition.x, tf.localPosition.y, -newZoom);
                }
                SetCharacterTransparent(1);
            }

        }
        else
        {
            foreach (Transform tf in transform)
            {
                tf.localPosition = new Vector3(tf.localPosition.x, tf.localPosition.y, -currentZoomLevel);
            }
            SetCharacterTransparent(1);
        }

    }

    /// <summary>
    /// Starts at -1, which no call passes, so the first call always writes the alpha.
    /// </summary>
    float previousMaterialAlpha = -1;

    private void SetCharacterTransparent(float alpha)
    {
        // Skipping an unchanged alpha avoids touching every material on every frame.
        if (previousMaterialAlpha != alpha)
        {
            previousMaterialAlpha = alpha;
            foreach (Renderer renderer in renderers)
            {
                foreach (Material material in renderer.materials)
                {
                    Color c = material.color;
                    c.a = Mathf.Clamp01(alpha);
                    material.color = c;
                }
            }
        }

    }

    protected override bool SetupComponent()
    {
        // Renderers are collected from the parent downward, so they include the cat's meshes as
        // well as anything under this pivot.
        renderers = transform.parent.GetComponentsInChildren<Renderer>();
        cameraPivot = transform;
        mainCamera = GetComponentInChildren<Camera>().transform;

        return renderers.Length > 0 && cameraPivot != null && mainCamera != null;
    }
}
