/*
 * Turns per-frame mouseInput into orbit, pitch and zoom of a camera rig. The pivot yaws around
 * world up and pitches within clamped angles, and the camera slides along local z to the zoom
 * distance. Afterwards a ray cast backward from the pivot pulls the pivot's children in front of
 * occluding geometry. When that puts the camera closer than minZoom, the character's materials
 * fade. UserInput or the game states write mouseInput, and LateUpdate consumes it every frame
 * while enabled.
 */
using UnityEngine;

using FullInspector;

public class CameraControl : SetupableBehaviour 
{
    [InspectorTooltip("Camera pivot")]
    public Transform cameraPivot;
    [InspectorTooltip("Cat's main camera")]
    public Transform mainCamera;
    [InspectorTooltip("All the renderers that the cat are using")]
    public Renderer[] renderers;

    [InspectorHeader("Restrictions")]
    [InspectorTooltip("(Horizontal, Vertical, Zoom)")]
    [InspectorComment("To allow character to fade out when camera comes close, ensure that the shaders used are Transparent with ZWrite enabled")]
    public Vector3 rotateSpeed = Vector3.one;
    public float maxVerticleAngle = 60;
    public float minVerticleAngle = -60;
    public float minZoom = 0.3f;
    public float maxZoom = 1f;

    [Tooltip("Layer that will block camera vision")]
    public LayerMaskHolder occlusiveMask;
    [InspectorTooltip("Control the mesh fading when camera comes too close")]
    public AnimationCurve cameraDistanceToFadeLevel = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
    [HideInInspector]
    public Vector3 mouseInput;
    private float currentZoomLevel;
    /// <summary>
    /// Extra ray length beyond the zoom distance. It is also subtracted from the hit distance, so
    /// the camera stops short of the surface.
    /// </summary>
    protected float CAMERA_CAST_OFFSET = 0.2f;
    /// <summary>
    /// Caches the last alpha so materials are rewritten only on change. Starting at -1, which no
    /// alpha can equal, forces the first write.
    /// </summary>
    private float previousMaterialAlpha = -1;

    protected override void Awake()
    {
        base.Awake();

        // The starting zoom is the camera's distance behind the pivot as placed in the scene.
        currentZoomLevel = Mathf.Abs(mainCamera.localPosition.z);
    }

    protected void LateUpdate()
    {
        //horizental pivot rotation control
        float horizentalRotate = mouseInput.x * rotateSpeed.x * Time.deltaTime;
        cameraPivot.Rotate(Vector3.up, horizentalRotate, Space.World);

        //verticle pivot rotation control
        float verticleRotate = mouseInput.y * rotateSpeed.y * Time.deltaTime;
        cameraPivot.Rotate(Vector3.left, verticleRotate);

        // Angle setting and clamping
        float verticleAngle = cameraPivot.localEulerAngles.x;
        // localEulerAngles reports 0..360, so 300 becomes -60 before clamping against the signed
        // limits.
        if (verticleAngle > 180f)
            verticleAngle -= 360;

        cameraPivot.localEulerAngles = new Vector3(Mathf.Clamp(verticleAngle, minVerticleAngle, maxVerticleAngle), cameraPivot.localEulerAngles.y, cameraPivot.localEulerAngles.z);

        //zoom control
        float zoomMovement = mouseInput.z * rotateSpeed.z * Time.deltaTime;
        currentZoomLevel = Mathf.Clamp(currentZoomLevel + zoomMovement, minZoom, maxZoom);
        mainCamera.localPosition = new Vector3 (mainCamera.localPosition.x, mainCamera.localPosition.y, -currentZoomLevel);

        //occlusive detection
        Ray cameraRay =  new Ray(cameraPivot.position, -cameraPivot.forward);
        RaycastHit raycastHit;
	    // Hits further than the zoom distance after the offset match neither branch below and
	    // leave position and alpha as they were.
	    if (Physics.Raycast(cameraRay, out raycastHit, currentZoomLevel + CAMERA_CAST_OFFSET, occlusiveMask.layerMask)) 
		{
            //check the distance between hit position and camera => if too close, then bring camera box forward
            float distance = (cameraPivot.position - raycastHit.point).magnitude;
            // Example: minZoom 0.3 and a hit at 0.4 gives 0.4 - 0.2 = 0.2, which is below 0.3.
            // Children move to z -0.2, and the fade input is 1 - 0.2/0.3 ≈ 0.33.
            if (distance - CAMERA_CAST_OFFSET < minZoom)
            {
                float distanceFromPivot = (distance - CAMERA_CAST_OFFSET);
                // Moves every direct child of the pivot. When the camera is one of them, this
                // overrides the zoom position written above for this frame.
                foreach(Transform child in transform)
                    child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, - distanceFromPivot);

                float fadePercentage = (1 - distanceFromPivot / minZoom);
                SetCharacterTransparent(Mathf.Clamp01( cameraDistanceToFadeLevel.Evaluate(fadePercentage)) );
            }
            else if (distance - CAMERA_CAST_OFFSET < currentZoomLevel)
            {
                // The hit lies between minZoom and the zoom distance, so the camera is pulled in
                // but the character stays opaque.
                float distanceFromPivot = (distance - CAMERA_CAST_OFFSET);
                foreach (Transform child in transform)
                    child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, -distanceFromPivot);

                SetCharacterTransparent(1);
            }


		}
        else
        {
            SetCharacterTransparent(1);
        }

    }

    private void SetCharacterTransparent(float alpha)
    {
        if (previousMaterialAlpha != alpha)
        {
            previousMaterialAlpha = alpha;
            foreach (Renderer renderer in renderers)
            {
                // renderer.materials gives per-renderer material instances, so only this
                // character's copies change colour.
                foreach(Material material in renderer.materials)
                {
                    Color color = material.color;
                    color.a = Mathf.Clamp01(alpha);
                    material.color = color;
                }
            }
        }
    }

    protected override bool SetupComponent()
    {
        // Needs the pivot to have a parent and a Camera beneath it, or these lookups throw.
        renderers = transform.parent.GetComponentsInChildren<Renderer>();
        cameraPivot = transform;
        mainCamera = GetComponentInChildren<Camera>().transform;

        return renderers.Length > 0 && cameraPivot != null && mainCamera != null;
    }
}
