/*
 * Root entity that looks up its child entities by ID, runs their frame and physics steps, and
 * switches between play mode (0) and edit mode (1). Unity's Start initializes the tree with no
 * parent and then calls Finish. Update and FixedUpdate forward to Step and FixedStep, which branch
 * on the stored mode. SetMode sets cursor locking, pause state and which editor and UI objects are
 * active, and the mode field it writes decides every later branch. Entities derived from
 * GameEntity reach the camera, pikeman, enemy and obstacle containers and relativeRefreshRatio
 * through this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game : Entity {
    public int mode;
	internal bool isPaused;

	internal GameEditor editor;
    internal GameCanvas canvas;
    internal GameCamera gameCam;

    internal Vector3 mouseDelta = Vector3.zero;
    internal Vector3 mousePosition = Vector3.zero;
    internal Vector3 absoluteMousePosition;
    
    internal Pikeman pikeman;
    internal Reticule reticule;
    
    internal Entity map;
    internal float relativeRefreshRatio;

    internal Entity enemies;
    internal Entity obstacles;

    #region MonoBehaviour Overrides
    /// <summary>
    /// Finish runs only after Initialize has filled in the child references below.
    /// </summary>
    void Start() {
        Initialize(null);
        Finish();
    }

    void Update() {
        Step();
    }

    private void FixedUpdate() {
        FixedStep();
    }
    #endregion

    #region Entity Overrides
    /// <summary>
    /// Child lookups are cast directly, so a child of the wrong type throws InvalidCastException
    /// here.
    /// </summary>
    public override void Initialize(Entity parent) {
        base.Initialize(parent);
        editor = (GameEditor)GetChildByID("editor");
        canvas = (GameCanvas)GetChildByID("canvas");
        gameCam = (GameCamera)GetChildByID("camera");
        pikeman = (Pikeman)GetChildByID("pikeman");
        reticule = (Reticule)GetChildByID("reticule");

        map = GetChildByID("map");
        enemies = GetChildByID("enemy_container");
        obstacles = GetChildByID("obstacle_container");

        gameCam.AddTarget(pikeman.transform);

        // Edit mode is entered through a coroutine at the end of the frame, while any other mode
        // is applied at once.
        if (mode == 1) {
            StartCoroutine(EnterEditor());
        } else {
            SetMode(mode);
        }

        // Per-frame easing factors elsewhere are scaled by this ratio. On a 60 Hz display it is
        // 120/60 = 2, so the camera zoom factor 0.2 becomes 0.4, and the easing takes about as
        // long in real time as on a 120 Hz display.
        relativeRefreshRatio = 120f / Screen.currentResolution.refreshRate;
    }

    public override void Step() {
        // R reloads scene 0 and drops all state. M toggles the mode: (0+1)%2 = 1 and (1+1)%2 = 0.
        if (Input.GetKeyDown("r")) {
            SceneManager.LoadScene(0);
        } else if (Input.GetKeyDown("m")) {
            SetMode((mode + 1) % 2);
        }

        // mouseDelta is the raw axis scaled by 0.1 and is summed into mousePosition.
        // absoluteMousePosition is the cursor in world space.
        mouseDelta.x = Input.GetAxisRaw("Mouse X") * 0.1f;
        mouseDelta.y = Input.GetAxisRaw("Mouse Y") * 0.1f;
        mousePosition += mouseDelta;
        absoluteMousePosition = gameCam.cam.ScreenToWorldPoint(Input.mousePosition);

        // A positive scroll value lowers the target orthographic size, which zooms in. SetZoom
        // clamps the target.
        gameCam.SetZoom(gameCam.orthographicSize - Input.GetAxisRaw("Mouse ScrollWheel"));

        // A mode other than 0 or 1 runs neither branch, but the camera and canvas still step.
        switch(mode) {
            case 0: Play(); break;
            case 1: Edit(); break;
        }

        gameCam.Step();
        canvas.Step();
    }

    public override void FixedStep() {
        switch (mode) {
            case 0: FixedPlay(); break;
            case 1: FixedEdit(); break;
        }
    }

    /// <summary>
    /// Pausing reaches the pikeman and the children of both containers, but not the reticule or the
    /// editor.
    /// </summary>
    public override void Pause() {
        base.Pause();
        isPaused = true;

        pikeman.Pause();
        enemies.PauseChildren();
        obstacles.PauseChildren();
    }

    public override void UnPause() {
        base.UnPause();
        isPaused = false;

        pikeman.UnPause();
        enemies.UnPauseChildren();
        obstacles.UnPauseChildren();
    }
    #endregion

    void Play() {
        pikeman.Step();
        reticule.Step();

        enemies.StepChildren();
        obstacles.StepChildren();
    }

    void FixedPlay() {
        pikeman.FixedStep();
        enemies.FixedStepChildren();
    }

    void Edit() {
        editor.Step();
        editor.StepChildren();

        // While the middle button is held, the camera pans against this frame's mouse delta.
        if (Input.GetMouseButton(2)) {
            gameCam.transform.position -= mouseDelta;
        }
    }

    void FixedEdit() {

    }

    /// <summary>
    /// The parameter hides the field, and the field is written only at the end, so everything above
    /// acts on the requested mode.
    /// </summary>
    void SetMode(int mode) {
        switch (mode) {
            case 0:
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
                UnPause();
                break;
            case 1:
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;

                Pause();
                break;
        }

        editor.gameObject.SetActive(mode == 1);
        canvas.gameUI.gameObject.SetActive(mode == 0);
        canvas.editorUI.gameObject.SetActive(mode == 1);
        reticule.gameObject.SetActive(mode == 0);

        // Leaving edit mode clears the painter's click flag.
        if (mode != 1) {
            editor.painter.hasClicked = false;
        }

        this.mode = mode;
    }

    IEnumerator EnterEditor() {
        yield return new WaitForEndOfFrame();
        SetMode(1);
    }

    /// <summary>
    /// Enemies are searched before obstacles. The result is null when neither container holds t,
    /// and the cast throws if the child found is not a KillableEntity.
    /// </summary>
    public KillableEntity GetKillableEntity(Transform t) {
        Entity child = enemies.GetChildByTransform(t);
        if (child == null) {
            child = obstacles.GetChildByTransform(t);
        }
        return (KillableEntity)child;
    }
}
