/*
 * Camera that eases toward the average position of up to two tracked transforms and eases its zoom
 * toward a clamped target size. The targets form a fixed-size stack: AddTarget pushes while there
 * is room, and RemoveTarget pops by lowering index. ratio gives the current zoom as a fraction of
 * the way from minZoom to maxZoom.
 */
using UnityEngine;

[RequireComponent(typeof(Camera), typeof(TransformExtension))]
public class GameCamera : GameEntity {
    public Camera cam;
    internal TransformExtension gameTransform;

    private Transform[] targets;
    private int index = -1;

    internal float orthographicSize;
    internal float ratio;

    public float minZoom = 2.52f;
    public float maxZoom = 5.04f;

    #region Entity Overrides
    public override void Initialize(Entity parent) {
        base.Initialize(parent);
        cam = GetComponent<Camera>();
        gameTransform = (TransformExtension)GetExtensionByID("transform");
        
        targets = new Transform[2];

        orthographicSize = cam.orthographicSize;
    }

    public override void Step() {
        base.Step();

        // Position follows only while the game is unpaused. Each frame it moves a clamped
        // 5*deltaTime of the remaining distance, about 0.083 at 60 fps, toward the mean of
        // targets[0..index].
        if (!game.isPaused) {
            float mag = Mathf.Clamp01(5f * Time.deltaTime);

            Vector3 sum = targets[0].position;
            for (int i = 1; i < index + 1; i++) {
                sum += targets[i].position;
            }

            sum /= index + 1;
            gameTransform.SetPosition(transform.position.x + (sum.x - transform.position.x) * mag,
                                      transform.position.y + (sum.y - transform.position.y) * mag); 
        }

        // Zoom eases by 0.2*relativeRefreshRatio of the gap each frame. A size of 3.78 gives ratio
        // (3.78-2.52)/(5.04-2.52) = 0.5.
        cam.orthographicSize += (orthographicSize - cam.orthographicSize) * Mathf.Clamp01(0.2f * game.relativeRefreshRatio);
        ratio = (cam.orthographicSize - minZoom) / (maxZoom - minZoom);
    }
    #endregion

    public void AddTarget(Transform t) {
        if (index < targets.Length - 1) {
            index++;
            targets[index] = t;
        }
    }

    /// <summary>
    /// The slot is not cleared. The next AddTarget overwrites it.
    /// </summary>
    public void RemoveTarget() {
        if (index >= 0) {
            index--;
        }
    }

    public void SetZoom(float zoom) {
        orthographicSize = Mathf.Clamp(zoom, minZoom, maxZoom);
    }
}
