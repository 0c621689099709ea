/*
 * Drives a rolling-block puzzle. Update turns swipes, WASD keys and two-finger pinches into a roll
 * direction or a camera size, and SwipeSet hides CurrentObject behind an animated clone.
 * FixedUpdate then turns or slides that clone before putting the real block in its exact place.
 * Each landing ends in RayCheck, which casts a ray down from every child of the block and reacts
 * to the tags it hits: it finishes the level, starts a rail ride or split, spins the block on a
 * Rotate tile, fills a Warp hole, starts FreeFall on a broken tile, sinks a Tiny block into the
 * floor, or calls Reset. The flags canbool, railbool, brokebool, rotatebool and deadbool are
 * shared by these methods and decide which step may run next.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public partial class PivotRearrange : MonoBehaviour
{
    /// <summary>
    /// Degrees the animated copy has turned so far; FixedUpdate keeps turning while it is at most
    /// 87, and SwipeSet and a Rotate tile set it to 0 to start a turn.
    /// </summary>
    private float rotation = 91;
    /// <summary>
    /// Screen-pixel area in which a one-finger drag is not read as a swipe; it is set each time a
    /// touch begins.
    /// </summary>
    private Rect zoomRect;
    /// <summary>
    /// Scale of the most recent Warp tile before it was shrunk; Reset gives this one scale back to
    /// every tile it restores.
    /// </summary>
    private Vector3 lScale = new Vector3(1f, 1f, 1f);
    public BuildX XBuild;
    public float railmovement;
    public Vector3 RotateAxis = Vector3.up;
    public Vector3 RotatePoint = Vector3.zero;
    public Vector3 objectSize;
    /// <summary>
    /// Animated clone shown while CurrentObject is hidden during a roll, spin, rail ride or split;
    /// the camera follows it while it exists.
    /// </summary>
    public Transform copy;
    /// <summary>
    /// True while no turn is animating; Update starts a roll only when it is true, and FixedUpdate
    /// turns the copy while it is false.
    /// </summary>
    public bool canbool = true;
    public Transform CurrentObject;
    public int CurrentLevel;
    public Transform[] CurrentLevelTransform;
    public Vector2[] CurrentLevelPoints;
    public Transform cameraTransform;
    public Transform[] boxes;
    public int Moves;
    public bool railbool;
    /// <summary>
    /// +1 or -1 from the sign of the rail tile's z scale; the ride moves the block 2 units along z
    /// in that direction.
    /// </summary>
    public int railsign;
    /// <summary>
    /// Lets a Rotate tile spin the block; it is cleared when a spin starts and set again by a roll
    /// or the end of a rail ride, so the spin that ends on the tile does not start another.
    /// </summary>
    public bool rotatebool = true;
    public bool canend = true;
    /// <summary>
    /// Set when a ray from a non-Tiny block finds nothing below; RayCheck then calls Reset.
    /// </summary>
    public bool deadbool;
    private Vector2 TouchDeltaPos;
    public bool TouchBool;
    /// <summary>
    /// Pending roll: 0 toward +z, 1 toward -z, 2 toward -x, 3 toward +x, and 4 for none.
    /// </summary>
    public int OrientationInt = 4;
    public Transform SpareT;
    public GUIText levelTxt;
    public AnimTrans2 AT;
    public bool able2;
    public Transform level1;
    public int brokeCount;
    public int rotateCount;
    public bool brokebool;
    /// <summary>
    /// Four unit reference directions; a swipe maps to whichever is closest in angle.
    /// </summary>
    private Vector2[] VectorCheck;
    public float[] AngleCheck;
    public bool Addition;
    public GameObject FillCube;
    private float PinchBase;
    /// <summary>
    /// Screen pixels of pinch distance per unit of orthographic size.
    /// </summary>
    private float ppi;
    private float camsize;
    private bool touchset = false;
    /// <summary>
    /// Rail signs collected from the block's children in one RayCheck pass; equal signs start a
    /// ride and opposite signs split the block.
    /// </summary>
    private int[] railorient = new int[2];
    public Rail RailScr;
    public AchCustomReport targetscr;
    private int RR;
    private bool CamEnabled = true;
    public bool isPrepearedToDie;

    /// <summary>
    /// Loads the rotate counter, places the block over the Respawn tile at height 2, and prepares
    /// the swipe and pinch data.
    /// </summary>
    void Start()
    {
        if (PlayerPrefs.HasKey("RR")) RR = PlayerPrefs.GetInt("RR");
        if (GameObject.FindGameObjectWithTag("AchHolder") != null) targetscr = (AchCustomReport)GameObject.FindGameObjectWithTag("AchHolder").GetComponent("AchCustomReport");
        camsize = cameraTransform.camera.orthographicSize;
        if (GameObject.FindWithTag("Respawn") != null) CurrentObject.position = GameObject.FindWithTag("Respawn").transform.position;
        Vector3 v = CurrentObject.position;
        float height = 2;
        CurrentObject.position = new Vector3(v.x, height, v.z);
        VectorCheck = new Vector2[4];
        AngleCheck = new float[4];
        // Each reference is tilted about 18.4 degrees (atan of 1/3) off a screen axis; 0 and 1 are
        // opposite, as are 2 and 3.
        VectorCheck[0] = new Vector2(-1, 3).normalized;
        VectorCheck[1] = new Vector2(1, -3).normalized;
        VectorCheck[2] = new Vector2(-3, -1).normalized;
        VectorCheck[3] = new Vector2(3, 1).normalized;
        OrientationInt = 4;
        // Without a reported DPI, the scale comes from the width in whole pixels: 800 wide gives
        // 800/6 = 133. A 400 dpi screen gives 160.
        if (Screen.dpi <= 0) if (Screen.width < 1090) ppi = Screen.width / 6; else ppi = Screen.width / 12; else ppi = Screen.dpi * .4f;
        Application.targetFrameRate = 60;
    }

    void Awake()
    {
        // Awake runs before Start, so in these two scenes the level state is cleared before Start
        // positions the block.
        if (Application.loadedLevelName == "BuildLevels" || Application.loadedLevelName == "Extras") Reset();
    }

    /// <summary>
    /// Glides a transform from startPos to endPos over time seconds, with camera follow and rolling
    /// paused until it finishes. Lerp clamps the overshoot of the last frame, so endPos is reached
    /// exactly.
    /// </summary>
    IEnumerator MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos, float time)
    {
        var i = 0f;
        var rate = 1f / time;
        CamEnabled = false;
        brokebool = true;
        while (i < 1f)
        {
            i += Time.deltaTime * rate;
            thisTransform.position = Vector3.Lerp(startPos, endPos, i);
            yield return null;
        }
        CamEnabled = true;
        brokebool = false;
    }

    void Update()
    {
        // Once the copy has been destroyed it compares equal to null in Unity, so the camera goes
        // back to following CurrentObject.
        if (CamEnabled) if (copy != null) cameraTransform.position = copy.position; else cameraTransform.position = CurrentObject.position;
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                zoomRect = new Rect(-4, -4, 8, 8);
                TouchBool = false;
            }
            if ((Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary) && !zoomRect.Contains(Input.GetTouch(0).position))
            {
                // Only one swipe is read per touch, because TouchBool stays true until the next
                // touch begins.
                if (!TouchBool)
                {
                    // On the first moved frame the delta is zero; on later frames it is the touch
                    // position minus the value stored from Input.mousePosition at the end of the
                    // previous Update.
                    if (!able2)
                    {
                        TouchDeltaPos = Vector2.zero;
                        able2 = true;
                    }
                    else TouchDeltaPos = Input.GetTouch(0).position - TouchDeltaPos;
                    // A delta longer than 9 pixels counts as a swipe. For example, (0, 20) is
                    // about 18 degrees from reference 0 and 72 from reference 3, so OrientationInt
                    // becomes 0. An exact tie matches no branch and leaves it unchanged.
                    if (TouchDeltaPos.magnitude > 9)
                    {
                        for (int i = 0; i < 4; i++) AngleCheck[i] = Vector2.Angle(TouchDeltaPos, VectorCheck[i]);
                        if (AngleCheck[0] <AngleCheck[1] && AngleCheck[0] <AngleCheck[2] && AngleCheck[0] <AngleCheck[3]) OrientationInt = 0;
                        else if (AngleCheck[1] <AngleCheck[0] && AngleCheck[1] <AngleCheck[2] && AngleCheck[1] <AngleCheck[3]) OrientationInt = 1;
                        else if (AngleCheck[2] <AngleCheck[0] && AngleCheck[2] <AngleCheck[1] && AngleCheck[2] <AngleCheck[3]) OrientationInt = 2;
                        else if (AngleCheck[3] <AngleCheck[0] && AngleCheck[3] <AngleCheck[1] && AngleCheck[3] <AngleCheck[2]) OrientationInt = 3;
                        TouchBool = true;
                    }
                }
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Canceled || Input.GetTouch(0).phase == TouchPhase.Ended) able2 = false;
        }
        // Keys give the same directions as swipes: W, S, A and D set 0, 1, 2 and 3.
        if (Input.GetKeyDown(KeyCode.W)) OrientationInt = 0;
        if (Input.GetKeyDown(KeyCode.S)) OrientationInt = 1;
        if (Input.GetKeyDown(KeyCode.A)) OrientationInt = 2;
        // The pinch branch is the else of this D-key test, so it runs on every frame in which D
        // was not just pressed.
        if (Input.GetKeyDown(KeyCode.D)) OrientationInt = 3;
        else
            if (Input.touchCount == 2)
            {
                // A second finger sets TouchBool so the pinch is not also read as a swipe.
                if (!TouchBool) TouchBool = true;
                if (Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    PinchBase = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
                    camsize = cameraTransform.camera.orthographicSize;
                }
                if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
                {
                    // Pinching in raises the size and spreading lowers it. With ppi 160, closing
                    // from 400 to 240 pixels adds 1 to the size captured when the second finger
                    // landed. The result is clamped to 8..15.
                    cameraTransform.camera.orthographicSize = camsize + (PinchBase - Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position)) / ppi;
                    if (cameraTransform.camera.orthographicSize < 8) cameraTransform.camera.orthographicSize = 8; else if (cameraTransform.camera.orthographicSize > 15) cameraTransform.camera.orthographicSize = 15;
                }
            }
        // Bounds size sets the pivot offsets below, which put the pivot on the bottom edge (y 0)
        // of the face the block tips over.
        objectSize = CurrentObject.collider.bounds.size;
        // A roll starts only when no turn, rail ride or glide is running; each case picks the axis
        // and edge that tip the block toward +x, -z, +z or -x.
        if (OrientationInt == 3 && canbool && !railbool && !brokebool)
        {
            RotateAxis = new Vector3(0, 0, -1);
            RotatePoint = new Vector3(CurrentObject.position.x + objectSize.x / 2, 0, CurrentObject.position.z);
            SwipeSet();
        }
        else if (OrientationInt == 1 && canbool && !railbool && !brokebool)
        {
            RotateAxis = new Vector3(-1, 0, 0);
            RotatePoint = new Vector3(CurrentObject.position.x, 0, CurrentObject.position.z - objectSize.z / 2);
            SwipeSet();
        }
        else if (OrientationInt == 0 && canbool && !railbool && !brokebool)
        {
            RotateAxis = new Vector3(1, 0, 0);
            RotatePoint = new Vector3(CurrentObject.position.x, 0, CurrentObject.position.z + objectSize.z / 2);
            SwipeSet();
        }
        else if (OrientationInt == 2 && canbool && !railbool && !brokebool)
        {
            RotateAxis = new Vector3(0, 0, 1);
            RotatePoint = new Vector3(CurrentObject.position.x - objectSize.x / 2, 0, CurrentObject.position.z);
            SwipeSet();
        }
        // Stored for the next frame's delta in the swipe code.
        TouchDeltaPos = Input.mousePosition;
    }

    /// <summary>
    /// Counts a move and starts a roll by hiding the real block behind a clone that FixedUpdate
    /// turns; clearing OrientationInt keeps the same input from being read again.
    /// </summary>
    void SwipeSet()
    {
        Moves++;
        rotation = 0;
        canbool = false;
        copy = (Transform)Instantiate(CurrentObject);
        CurrentObject.gameObject.SetActive(false);
        OrientationInt = 4;
        rotatebool = true;
    }

    /// <summary>
    /// Advances the turn and rail animations on the copy. When either is done, it puts the real
    /// block in its exact final place and calls RayCheck.
    /// </summary>
    void FixedUpdate()
    {
        if (!canbool)
            if (rotation <= 87)
            {
                // Inside FixedUpdate, Time.deltaTime is the fixed step. With 0.02 s each step is
                // 3.2 degrees, so after 28 steps (89.6) the next call ends the turn.
                copy.RotateAround(RotatePoint, RotateAxis, 160 * Time.deltaTime);
                rotation += 160 * Time.deltaTime;
            }
            else
            {
                // The real block is rounded to whole units and then turned exactly 90 degrees
                // about the same pivot, so the copy's inexact angle is discarded.
                CurrentObject.gameObject.SetActive(true);
                float nx = Mathf.Round(CurrentObject.position.x);
                Vector3 v = CurrentObject.position;
                CurrentObject.position = new Vector3(nx, v.y, v.z);
                float ny = Mathf.Round(CurrentObject.position.y);
                Vector3 v3 = CurrentObject.position;
                CurrentObject.position = new Vector3(v3.x, ny, v3.z);
                float nz = Mathf.Round(CurrentObject.position.z);
                Vector3 v5 = CurrentObject.position;
                CurrentObject.position = new Vector3(v5.x, v5.y, nz);
                if (copy != null) Destroy(copy.gameObject);
                CurrentObject.RotateAround(RotatePoint, RotateAxis, 90);
                canbool = true;
                RayCheck();
            }

        // A rail ride slides the copy 1.5 units per second along z until more than 2 units are
        // covered. It then shifts the real block exactly 2 units and checks the ground it lands
        // on.
        if (railbool)
            if (railmovement <= 2)
            {
                Vector3 v = copy.position;
                float copyZ = v.z + railsign * Time.deltaTime * 1.5f;
                copy.position = new Vector3(v.x, v.y, copyZ);
                railmovement += Time.deltaTime * 1.5f;
            }
            else
            {
                CurrentObject.gameObject.SetActive(true);
                Destroy(copy.gameObject);
                float endZ = CurrentObject.position.z + 2 * railsign;
                Vector3 v = CurrentObject.position;
                CurrentObject.position = new Vector3(v.x, v.y, endZ);
                railbool = false;
                rotatebool = true;
                RayCheck();
            }
    }

    /// <summary>
    /// Finishes a level: outside Extras it sets the star thresholds, starts the fade, and after 0.8
    /// s hides the level, unlocks the next one and disables this component.
    /// </summary>
    IEnumerator End()
    {
        OrientationInt = 4;
        if (Application.loadedLevelName != "Extras")
        {
            string[] splitSys = null;
            if (CurrentLevel < 36) AT.StarThresholds = CurrentLevelPoints[CurrentLevel];
            Debug.Log("Loading from disk");
            // A saved entry such as "12|18" under the one-based key "<n>Moves" is split on '|' and
            // replaces the built-in thresholds.
            if (PlayerPrefs.HasKey((CurrentLevel + 1) + "Moves"))
            {
                splitSys = PlayerPrefs.GetString((CurrentLevel + 1) + "Moves").Split(("|")[0]);
                AT.StarThresholds = new Vector2(int.Parse(splitSys[0]), int.Parse(splitSys[1]));
            }
            AT.CurrentLevel = CurrentLevel;
            AT.Fade(Moves + 1, "");
            yield return new WaitForSeconds(0.8f);
            if (GameObject.FindWithTag("Respawn") != null) GameObject.FindWithTag("Respawn").transform.parent.gameObject.SetActive(false);
            level1.gameObject.SetActive(false);
            // LevelState holds the highest unlocked level. Finishing index 4 (shown as level 5)
            // with LevelState 5 raises it to 6; a higher value is left alone.
            if (PlayerPrefs.GetInt("LevelState") <= CurrentLevel + 1) PlayerPrefs.SetInt("LevelState", CurrentLevel + 2);
            this.enabled = false;
        }
        else AT.Fade(-1, "");
    }

    /// <summary>
    /// Moves by l levels from the current one. Indices below 36 are built-in level objects; higher
    /// ones are rebuilt by XBuild, but only if PlayerPrefs has a key equal to the one-based number.
    /// </summary>
    public void LoadLevel(int l)
    {
        CurrentLevel += l;
        levelTxt.text = "level " + (CurrentLevel + 1);
        if (CurrentLevel < 36)
        {
            CurrentLevelTransform[CurrentLevel].gameObject.SetActive(true);
            Reset();
        }
        else if (PlayerPrefs.HasKey((CurrentLevel + 1) + ""))
        {
            XBuild.Purge();
            StartCoroutine(XBuild.LoadAndSetPillars((CurrentLevel + 1) + ""));
        }
        cameraTransform.position = CurrentObject.position;
    }

    /// <summary>
    /// Returns the block upright at height 2 on the Respawn tile with zero moves, and clears what
    /// the previous attempt left: a replacement block, rail signs, Warp fills and Tiny blocks.
    /// </summary>
    public void Reset()
    {
        rotatebool = false;
        if (CurrentObject.gameObject != SpareT.gameObject)
        {
            // If CurrentObject is an object other than SpareT, it is destroyed and SpareT takes
            // over.
            Destroy(CurrentObject.gameObject);
            CurrentObject = SpareT;
        }
        deadbool = false;
        // Rail signs found before the block died must not start a ride from the start tile.
        railorient[0] = 0;
        railorient[1] = 0;
        OrientationInt = 4;
        GameObject[] removeThis = GameObject.FindGameObjectsWithTag("ResetRemove");
        // Undoes each Warp fill: the tile (the FillCube's last child, after the cube's own) moves
        // back out of its FillCube, gets its tag and scale again, and the cube is removed.
        foreach (GameObject fillCube in removeThis)
        {
            Transform warpTile = fillCube.transform.GetChild(fillCube.transform.childCount - 1);
            warpTile.parent = fillCube.transform.parent;
            warpTile.tag = "Warp";
            warpTile.localScale = lScale;
            Destroy(fillCube);
        }
        GameObject[] tinies = GameObject.FindGameObjectsWithTag("Tiny");
        foreach (GameObject tiny in tinies) Destroy(tiny);
        CurrentObject.rotation = Quaternion.identity;
        // In Levels2, a built-in level uses the Respawn tile whose parent is that level's
        // transform, because several respawns can be found; every other case takes the first
        // Respawn found.
        if (Application.loadedLevelName == "Levels2")
            if (CurrentLevel < 36)
            {
                GameObject[] respawns = GameObject.FindGameObjectsWithTag("Respawn");
                foreach (GameObject respawn in respawns) if (respawn.transform.parent == CurrentLevelTransform[CurrentLevel]) CurrentObject.position = respawn.transform.position;
            }
            else CurrentObject.position = GameObject.FindWithTag("Respawn").transform.position;
        else CurrentObject.position = GameObject.FindWithTag("Respawn").transform.position;
        float height = 2;
        Vector3 v = CurrentObject.position;
        CurrentObject.position = new Vector3(v.x, height, v.z);
        Moves = 0;
        // The camera glides to the block, and rolling waits until the glide ends.
        StartCoroutine(MoveObject(cameraTransform, cameraTransform.position, CurrentObject.position, .6f));
    }

    /// <summary>
    /// Breaks the block when its halves lie on rails of opposite direction. Each child of the copy
    /// gets a Gravity component carrying the rail sign recorded at its index, the rail speed is
    /// halved for 2 seconds, and then the level is reset.
    /// </summary>
    IEnumerator Split()
    {
        brokebool = true;
        byte count = 0;
        foreach (Transform tb in copy)
        {
            tb.gameObject.AddComponent("Gravity");
            Gravity acc = (Gravity)tb.gameObject.GetComponent("Gravity");
            acc.railing = true;
            acc.speed = railorient[count];
            count++;
        }
        railorient[0] = 0;
        railorient[1] = 0;
        if (RailScr != null) RailScr.speed = 0.375f;
        yield return new WaitForSeconds(2);
        if (RailScr != null) RailScr.speed = 0.75f;
        Destroy(copy.gameObject);
        CurrentObject.gameObject.SetActive(true);
        brokebool = false;
        Reset();
    }

    /// <summary>
    /// Sinks a Tiny block into the floor: it is lowered to y -1 and parented to the level holding
    /// the Respawn tile. SpareT then becomes the playable block while the camera glides to it.
    /// </summary>
    public void FillSpace()
    {
        Addition = true;
        float height = -1;
        Vector3 v = CurrentObject.position;
        CurrentObject.position = new Vector3(v.x, height, v.z);
        if (GameObject.FindWithTag("Respawn") != null) CurrentObject.parent = GameObject.FindWithTag("Respawn").transform.parent;
        CurrentObject = SpareT;
        StartCoroutine(MoveObject(cameraTransform, cameraTransform.position, CurrentObject.position, .7f));
    }

    /// <summary>
    /// Checks the ground under each child of the block and reacts to its tag. The outcome for the
    /// whole block is decided after the loop from the counters and rail signs gathered per child.
    /// </summary>
    public void RayCheck()
    {
        RaycastHit hit = new RaycastHit();
        // A pending death set elsewhere takes priority over any tile effect.
        if (isPrepearedToDie)
        {
            isPrepearedToDie = false;
            Reset();
            return;
        }
        else
        {
            Transform brokenTile = null;
            // The branches run per child, so a block lying over two tiles can meet two tags in one
            // pass.
            foreach (Transform t in CurrentObject)
            {
                hit = new RaycastHit();
                Ray ray = new Ray(t.position, Vector3.down);
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.transform.tag == "Finish")
                    {
                        // Only a block taller than 3 units finishes. canend stops a second child
                        // over Finish from starting End again in the same pass, and it is set true
                        // again after the loop.
                        if (CurrentObject.collider.bounds.size.y > 3)
                        {
                            if (canend)
                            {
                                canend = false;
                                StartCoroutine(End());
                                continue;
                            }
                        }
                    }
                    if (hit.transform.tag == "Rail" && !deadbool)
                    {
                        if (copy != null) Destroy(copy.gameObject);
                        rotatebool = false;
                        railmovement = 0;
                        railsign = (int)Mathf.Sign(hit.transform.localScale.z);
                        // The first child on a rail fills slot 0 and any later one fills slot 1.
                        if (railorient[0] == 0) railorient[0] = railsign;
                        else railorient[1] = railsign;
                    }
                    else
                        if (hit.transform.tag == "Untagged" || hit.transform.tag == "ResetRemove") railmovement = 0;
                        else
                            if (hit.transform.tag == "Broken")
                            {
                                // brokeCount counts the children over Broken tiles in this pass,
                                // and brokenTile keeps the first such tile. When the second is
                                // found, rail rides and spins are turned off.
                                if (brokeCount == 1)
                                {
                                    railbool = false;
                                    rotatebool = false;
                                }
                                canbool = true;
                                railmovement = 0;
                                rotation = 0;
                                brokeCount++;
                                if (brokeCount == 1) brokenTile = hit.transform;
                            }
                            else
                            {
                                if (hit.transform.tag == "BuildPlane" && CurrentObject.tag == "Tiny")
                                {
                                    railbool = false;
                                    rotatebool = false;
                                    canbool = true;
                                    railmovement = 0;
                                    rotation = 0;
                                    FillSpace();
                                }
                                else
                                {
                                    if (hit.transform.tag == "BuildPlane")
                                    {
                                        railbool = false;
                                        rotatebool = false;
                                        canbool = true;
                                        railmovement = 0;
                                        rotation = 0;
                                        Reset();
                                    }
                                    else
                                    {
                                        // A Warp tile is filled only by a non-Tiny block at least
                                        // 3 units tall. A FillCube is placed 1 unit below the
                                        // tile, and the tile is shrunk and parented to it.
                                        // Untagging the tile stops later checks from filling it
                                        // again.
                                        if (hit.transform.tag == "Warp" && CurrentObject.tag != "Tiny")
                                        {
                                            if (!(CurrentObject.collider.bounds.size.y < 3))
                                            {
                                                railmovement = 0;
                                                GameObject fC = (GameObject)Instantiate(FillCube);
                                                fC.transform.position = hit.transform.position - new Vector3(0, 1f, 0);
                                                fC.transform.parent = hit.transform.parent;
                                                fC.transform.tag = "ResetRemove";
                                                fC.gameObject.layer = 10;
                                                lScale = hit.transform.localScale;
                                                hit.transform.localScale = new Vector3(.1f, .1f, .1f);
                                                hit.transform.parent = fC.transform;
                                                hit.transform.tag = "Untagged";
                                                Warp();
                                                continue;
                                            }
                                        }
                                        if (hit.transform.tag == "Rotate")
                                        {
                                            // Only a block no taller than 2.2 that is not on a
                                            // rail or dead can be spun, and the tile's position
                                            // becomes the pivot of the vertical axis.
                                            if (!(CurrentObject.collider.bounds.size.y > 2.2f))
                                            {
                                                if (!railbool && !deadbool)
                                                {
                                                    if (rotatebool)
                                                    {
                                                        RotateAxis = Vector3.up;
                                                        RotatePoint = hit.transform.position;
                                                        canbool = true;
                                                        rotation = 0;
                                                        rotateCount++;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                }
                else
                {
                    // With no ground under a child, a normal block is marked dead, while a Tiny
                    // block becomes part of the floor.
                    if (CurrentObject.tag != "Tiny")
                    {
                        railbool = false;
                        rotatebool = false;
                        canbool = true;
                        deadbool = true;
                        railmovement = 0;
                        rotation = 0;
                    }
                    else
                    {
                        railbool = false;
                        rotatebool = false;
                        canbool = true;
                        railmovement = 0;
                        rotation = 0;
                        FillSpace();
                    }
                }
            }
            canend = true;
            // hit holds the last child's result. The tile falls only when exactly two children hit
            // Broken and the last child's hit is the first broken tile, as with an upright block
            // on one broken tile. Otherwise the count restarts at zero.
            if (brokeCount == 2 && brokenTile == hit.transform)
            {
                brokebool = true;
                StartCoroutine(FreeFall(hit.transform));
            }
            else brokeCount = 0;
            // Exactly one child over a Rotate tile starts a spin: a fresh copy is turned 90
            // degrees about the vertical axis by FixedUpdate. Two such children give rotateCount 2
            // and no spin, and a recorded rail sign also prevents it.
            if (rotateCount == 1 && !deadbool && railorient[0] == 0)
            {
                RR++;
                // The saved counter reports achievement 4 only on reaching exactly 1000.
                if (RR == 1000 && targetscr != null) targetscr.ReportAch(4);
                PlayerPrefs.SetInt("RR", RR);
                if (copy != null) Destroy(copy.gameObject);
                copy = (Transform)Instantiate(CurrentObject);
                copy.gameObject.SetActive(true);
                CurrentObject.gameObject.SetActive(false);
                canbool = false;
                rotatebool = false;
                rotateCount = 0;
            }
            else rotateCount = 0;
            if (deadbool) Reset();
            // The rail signs decide the move. {1, -1} sums to 0 and splits the block, while {1, 1}
            // or a single sign such as {-1, 0} has an absolute sum of at least 1 and starts a
            // ride.
            if (railorient[0] != 0 || railorient[1] != 0)
                if (Mathf.Abs(railorient[0] + railorient[1]) < 1)
                {
                    copy = (Transform)Instantiate(CurrentObject);
                    copy.gameObject.SetActive(true);
                    CurrentObject.gameObject.SetActive(false);
                    brokebool = true;
                    StartCoroutine(Split());
                }
                else
                {
                    railbool = true;
                    copy = (Transform)Instantiate(CurrentObject);
                    copy.gameObject.SetActive(true);
                    CurrentObject.gameObject.SetActive(false);
                    railorient[0] = 0;
                    railorient[1] = 0;
                }
        }
    }

    /// <summary>
    /// Sets the level index and its one-based label without loading or resetting anything.
    /// </summary>
    public void SetState(int CurrLevel)
    {
        CurrentLevel = CurrLevel;
        levelTxt.text = "level " + (CurrentLevel + 1);
    }
    /// <summary>
    /// Zeroes both rail signs.
    /// </summary>
    void Main()
    {
        railorient[0] = 0;
        railorient[1] = 0;
    }
}
