/*
 * Plays the player automatically. After a one-frame delay it builds a grid of trigger sensor cells
 * over the play area. A cell is switched off for a short time when an enemy bullet's projected
 * path crosses it or a danger collider touches it. Each frame it picks a target position: a point
 * under the lowest-hp enemy in melee mode, or the enabled cell nearest a predicted aim point and a
 * preferred height. It moves PlayerController there by lerp or by fixed steps, bends the move away
 * from nearby danger found by SurroundScan, and clamps it to the screen. While MGPongBall is
 * moving, it only tracks the ball's impact point instead.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MGPlayerAI : MonoBehaviour
{
    public bool takeDrops = true;
    public bool useMelee;
    public float meleeDistance = 2f;
    public bool canEvade = true;
    /// <summary>
    /// Indexed by the player's bullet type cast to int, so every bullet type value must be below
    /// the array length (10 here); scales how far ahead of a moving enemy the AI lines up.
    /// </summary>
    public float[] predictFactor = { 19f, 17f, 14f, 14f, 0, 15f, 10f, 8f, 0, 8f };
    float predictFactorMult = 1.5f;
    public float predictDistanceMult = 2.5f;
    public float predictSpeedMult = 1f;
    public float eMoveSpd = 5f;
    public float verticalOffset = 0.5f;
    /// <summary>
    /// Per bullet type, how far below the enemy's bounds center the AI prefers to sit, before
    /// clamping to the grid's vertical range.
    /// </summary>
    public float[] idealTargetDistance = { 15f, 15f, 15f, 15f, 15f, 15f, 15f, 15f, 15f, 15f };
    public float checkInterval = 0.1f;
    /// <summary>
    /// Number of sensor columns per row; DelayInit rounds it down to an even number.
    /// </summary>
    public int sensorCount = 20;
    public float moveSpeedLinear = 10f;
    public float screenWidth = 7f;
    public float screenHeight = 12.5f;
    /// <summary>
    /// Multiplies a bullet's displacement between two checks to get the length of its danger box
    /// cast.
    /// </summary>
    public float sensitivity = 15f;
    public float sensorHeight = 1f;
    /// <summary>
    /// Seconds a sensor stays disabled after a bullet path crosses it; contacts reported by the
    /// sensor itself triple this.
    /// </summary>
    public float delayReactive = 0.2f;
    public Vector2 defaultBoxCastSize = new Vector2(0.3f, 0.3f);
    /// <summary>
    /// Displacement between two RefreshBullets calls, not a per-second speed; bullPos holds the
    /// position from the previous call.
    /// </summary>
    Dictionary<EBull, Vector3> bullVelocity = new Dictionary<EBull, Vector3>();
    Dictionary<EBull, Vector3> bullPos = new Dictionary<EBull, Vector3>();

    Collider2D watchingEnemy;
    Vector3 watchingEnemyLastPos;

    float curCheckInterval;
    [Tooltip("Set to 0 to enable linear movement")]
    public float moveSpeed;
    public LayerMask sensorLayer;
    EBull[] enemyBullets;
    UbhObjectPool uop;
    List<MGPlayerAI_Sensor> sensors;
    float halfScreenWidth;
    float halfScreenHeight;

    public LayerMask layerDanger;
    public LineRenderer lrAim;
    public int rowCount;

    /// <summary>
    /// Random horizontal offset added to the pong impact point; it is re-rolled within plus or
    /// minus pong_offset every pong_offsetRefresh seconds.
    /// </summary>
    float pong_cOffset;
    float pong_offsetRefresh = 1f;
    float pong_tillNextOffset = -1f;
    float pong_offset = 1.2f;
    int pong_limitX = 3;

    /// <summary>
    /// Only x is read, and it is clamped to plus or minus pong_limitX before use.
    /// </summary>
    Vector3 pong_impactPoint;

    bool meleeAcquiredTarget;
    GameObject targetBonus;
    Collider2D aimCol;
    Vector3 targetPos;

    /// <summary>
    /// Unnormalized escape direction written by SurroundScan and normalized where it is used.
    /// </summary>
    Vector2 escapeDir = Vector2.zero;

    /// <summary>
    /// Number of rays in SurroundScan and the base distance its ray lengths scale from.
    /// </summary>
    int surroundSteps = 16;
    float surroundDist = 2;

    List<Vector2> surroundExits = new List<Vector2>();
    List<Vector2> surroundDangerInvert = new List<Vector2>();

    /// <summary>
    /// Creates a thin child LineRenderer for the aim line if none is assigned, then starts the
    /// repeating random-offset coroutine.
    /// </summary>
    void Start ()
    {
        if (lrAim == null)
        {
            GameObject lineObj = new GameObject();
            lineObj.transform.SetParent(transform);
            lineObj.name = "Line";
            lrAim = lineObj.AddComponent<LineRenderer>();
            lrAim.widthMultiplier = 0.02f;
        }
        StartCoroutine(ChangeOffset());
    }

    /// <summary>
    /// The box is 1.4 times the cell width and 1.2 times the cell height, so neighbouring cells
    /// overlap. It is a trigger on sensorLayer, so the bullet box casts in GetNearestSafePos can
    /// find it.
    /// </summary>
    MGPlayerAI_Sensor CreateSensor(float sensorWidth)
    {
        BoxCollider2D col = new GameObject().AddComponent<BoxCollider2D>();
        MGPlayerAI_Sensor sensor = col.gameObject.AddComponent<MGPlayerAI_Sensor>();
        sensor.col = col;
        sensor.owner = this;
        col.gameObject.name = "Sensor";
        col.transform.SetParent(transform);
        col.transform.ZeroToParent(false, true, false);
        col.size = new Vector2(sensorWidth * 1.4f, sensorHeight * 1.2f);
        col.gameObject.layer = sensorLayer.ToLayer();
        col.isTrigger = true;
        return sensor;
    }

    /// <summary>
    /// The first time a bullet is seen, only its position is recorded. From the second call on, its
    /// velocity becomes the difference from the previous sample.
    /// </summary>
    void RefreshBullets ()
    {
        enemyBullets = uop.GetComponentsInChildren<EBull>();
        foreach (var b in enemyBullets)
        {
            //if bullet still in the pool
            if (bullPos.ContainsKey(b))
            {
                // Example: a bullet sampled at (0, 5) and then at (0, 4.8) gets (0, -0.2). With
                // sensitivity 15, its box cast then reaches 3 units down its path.
                bullVelocity[b] = b.transform.position - bullPos[b];
            }
            bullPos[b] = b.transform.position;
        }
    }

    private void Update ()
    {
        //If pong is activated, override this AI
        if (MGPongBall.instance != null && MGPongBall.instance.isMoving)
        {
            Vector3 pos = new Vector3(0, transform.position.y);

            // Keeps the followed impact point within plus or minus 3 units horizontally.
            pong_impactPoint.x = Mathf.Clamp(pong_impactPoint.x, -pong_limitX, pong_limitX);
            pos = new Vector3(
                pong_impactPoint.x + pong_cOffset,
                PlayerController.Instance.transform.position.y);

            // The lerp rate is 3 per second while the ball moves downward and 0.9 per second
            // otherwise, so the paddle reacts mostly to an incoming ball.
            if (PlayerController.Instance.transform.position != pos)
                PlayerController.Instance.transform.position = Vector3.Lerp(PlayerController.Instance.transform.position, pos,
                    Time.deltaTime * 3f * (MGPongBall.instance.rig.velocity.y < 0 ? 1f : 0.3f));

            if (pong_tillNextOffset > 0)
            {
                pong_tillNextOffset -= Time.deltaTime;
            }
            else
            {
                pong_tillNextOffset = pong_offsetRefresh;
                pong_cOffset = Random.Range(-pong_offset, pong_offset);
            }
            return;
        }

        // Stops the AI during a started pong game, outside the Playing state, or before DelayInit
        // has built the sensors.
        if ((MGPongGame.instance != null && MGPongGame.instance.isGameStarted) ||
            GameManager.state != GameManager.State.Playing ||
            sensors == null || sensors.Count == 0)
        {
            return;
        }

        // Eases the small random jitter toward its latest target so the target position drifts
        // instead of jumping.
        if (currentRandomOffset != targetRandomOffset)
        {
            currentRandomOffset = Vector3.Lerp(currentRandomOffset, targetRandomOffset, Time.deltaTime * 2f);
        }

        #region ACQUIRE MELEE TARGET
        meleeAcquiredTarget = false;
        if (useMelee)
        {
            GameObject t = AcquireTarget();
            if (t != null)
            {
                aimCol = t.GetComponentInChildren<Collider2D>();
                if (aimCol != null)
                {
                    // Aims meleeDistance below the bottom edge of the enemy's bounds. For example,
                    // center y 3, height 1 and meleeDistance 2 give y = 3 - (0.5 + 2) = 0.5. If no
                    // collider is found, targetPos keeps its old value but melee mode still skips
                    // the safe-zone search.
                    targetPos = aimCol.bounds.center + Vector3.down * (aimCol.bounds.size.y * 0.5f + meleeDistance);
                }
                meleeAcquiredTarget = true;
            }
        }
        #endregion ACQUIRE MELEE TARGET

        if (!meleeAcquiredTarget)
        {
            // Searches again once checkInterval has passed or the player has reached the target,
            // so a standing player always gets a new target.
            if (curCheckInterval >= checkInterval ||
                targetPos == PlayerController.Instance.transform.position)
            {
                GetNearestSafePos();
            }
        }

        if (targetPos != PlayerController.Instance.transform.position)
        {
            // The interval timer only runs while the player is moving; arriving at the target
            // triggers the search through the equality check above.
            curCheckInterval += Time.deltaTime;

            Vector3 moveToPos = Vector2.zero;
            if (moveSpeed > 0)
            {
                moveToPos = Vector3.Lerp(PlayerController.Instance.transform.position, targetPos, Time.deltaTime * moveSpeed);
            }
            else if (moveSpeedLinear > 0)
            {
                moveToPos = Vector3.MoveTowards(
                    PlayerController.Instance.transform.position,
                    targetPos,
                    Time.deltaTime * moveSpeedLinear);
            }

            //If danger is close, move along the escape direction instead
            if (SurroundScan())
            {
                // Keeps this frame's step length but replaces its direction with the escape
                // direction.
                moveToPos = (Vector2)PlayerController.Instance.transform.position + escapeDir.normalized * (moveToPos - PlayerController.Instance.transform.position).magnitude;
            }

            moveToPos.x = Mathf.Clamp(moveToPos.x, -halfScreenWidth, halfScreenWidth);
            moveToPos.y = Mathf.Clamp(moveToPos.y, -halfScreenHeight, halfScreenHeight);
            moveToPos.z = 0;

            PlayerController.Instance.transform.position = moveToPos;


        }
        else if (SurroundScan())
        {
            // Already at the target but with danger close, the next target is set one unit along
            // the escape direction.
            targetPos = (Vector2)PlayerController.Instance.transform.position + escapeDir.normalized;
        }

        if (lrAim.enabled && aimCol != null)
        {
            lrAim.SetPosition(0, Player.Instance.transform.position);
            lrAim.SetPosition(1, aimCol.bounds.center);
        }

        if (watchingEnemy != null)
        {
            // Stored every frame after the search, so the next search's eMove delta is the enemy's
            // movement over one frame.
            watchingEnemyLastPos = watchingEnemy.transform.position;
        }
    }

    void Init ()
    {
    }

    /// <summary>
    /// Clears the heat map. With highestHitSensor null, AcquireTarget also resets its remembered
    /// lowest hp.
    /// </summary>
    public void OnNextWave()
    {
        foreach (var s in sensors)
        {
            s.enemyHits = 0;
        }
        highestHitSensor = null;
    }

    /// <summary>
    /// Constant false, so only enabled sensors count as safe, and SurroundScan returns early only
    /// in melee mode.
    /// </summary>
    bool canIgnoreEvade => false;

    /// <summary>
    /// Disables the cells that lie on moving bullets' paths, then scores every still-enabled cell.
    /// The score is the horizontal distance to an aim x plus the vertical distance to a preferred
    /// y, and the lowest score becomes targetPos. The aim x is the enemy's predicted position, or
    /// the hottest heat-map column, or 0.
    /// </summary>
    public void GetNearestSafePos ()
    {
        curCheckInterval = 0;

        RefreshBullets();

        foreach (EBull bull in enemyBullets)
        {
            if (bullVelocity.ContainsKey(bull))
            {
                // Casts a box from the bullet along its direction against sensor cells only.
                // ReactiveSensor disables a collider before its first yield, so hit cells are
                // already off when the enabled check below runs.
                var hits = Physics2D.BoxCastAll(bull.transform.position, defaultBoxCastSize, 0, bullVelocity[bull].normalized,
                bullVelocity[bull].magnitude * sensitivity, sensorLayer);
                foreach (var hit in hits)
                {
                    StartCoroutine(ReactiveSensor(hit.collider));
                }
            }
        }

        //Store enabled sensors to safe list
        safeZones = new List<Collider2D>();
        if (canIgnoreEvade)
        {
            foreach (var s in sensors)
            {
                safeZones.Add(s.col);
            }
        }
        else
        {
            foreach (var s in sensors)
            {
                if (s.col.enabled)
                {
                    safeZones.Add(s.col);
                }
            }
        }

        // Starts at screenWidth + screenHeight (19.5 with defaults), so a cell scoring above that
        // is never picked.
        float nearestDist = screenWidth + screenHeight;
        Collider2D nearestSafe = null;

        float horDist;
        float verDist;
        float totalDist;

        // Default preferred height is 0.75 cell heights above the bottom edge: -6.25 + 0.75 = -5.5
        // with defaults.
        float botMinPos = -screenHeight * 0.5f + sensorHeight * 0.75f;

        #region AIM AT ENEMY
        aimCol = null;
        // Called for its side effect on acquiredTarget, which is read next.
        AcquireTarget();

        if (acquiredTarget != null)
        {
            aimCol = acquiredTarget.GetComponentInChildren<Collider2D>();
        }

        float predictFactorDistMult = 1;

        if (aimCol != null && aimCol.enabled)
        {
            if (!lrAim.enabled)
            {
                lrAim.enabled = true;
            }

            //Calculate avg movement speed of watching enemy
            if (watchingEnemy != aimCol)
            {
                watchingEnemy = aimCol;
                watchingEnemyLastPos = watchingEnemy.transform.position;
            }
            else
            {
                eMove = Vector3.Lerp(eMove, watchingEnemy.transform.position - watchingEnemyLastPos,
                    Time.deltaTime * eMoveSpd);
            }

            //Calculate predict factor dist mult
            float dist = (aimCol.transform.position - Player.Instance.transform.position).magnitude;
            // Farther enemies lead more, for example 10 units away gives 10 / 12.5 = 0.8.
            predictFactorDistMult = dist / screenHeight;

            // Prefers sitting idealTargetDistance below the enemy, kept between the default bottom
            // height and one cell below the top. For example, an enemy at y 4 with distance 15
            // gives -11, which is clamped to -5.5.
            botMinPos = Mathf.Clamp(
                aimCol.bounds.center.y - idealTargetDistance[(int)PlayerController.Instance.typeBull],
                botMinPos,
                screenHeight * 0.5f - sensorHeight);
        }
        else
        {
            if (lrAim.enabled)
            {
                lrAim.enabled = false;
            }
        }
        #endregion AIM AT ENEMY

        //Find nearest safe zone
        foreach (Collider2D col in safeZones)
        {
            if (aimCol != null && aimCol.enabled)
            {
                // The lead is eMove.x × predictFactor × 1.5 × 2.5 × distMult, divided by deltaTime
                // × 60 to scale to 60 frames per second. For example, 0.05 × 19 × 1.5 × 2.5 × 0.8
                // at 1/60 s puts the aim 2.85 units ahead of the enemy.
                horDist =
                    Mathf.Abs(col.transform.position.x -
                    (aimCol.bounds.center.x + (eMove.x *
                        predictFactor[(int)PlayerController.Instance.typeBull] *
                        predictFactorMult * (predictDistanceMult * predictFactorDistMult) / (Time.deltaTime * 60))));
            }
            else
            {
                // With nothing to aim at, the AI lines up under the column with the most enemy
                // contacts, or under x = 0.
                horDist = Mathf.Abs(col.transform.position.x - (highestHitSensor != null ? highestHitSensor.transform.position.x : 0));
            }
                verDist = Mathf.Abs(col.transform.position.y - botMinPos);
                totalDist = horDist + verDist;

            // Strict comparison, so the first cell with a tied score wins.
            if (nearestDist > totalDist)
            {
                nearestDist = totalDist;
                nearestSafe = col;
            }
        }

        if (nearestSafe != null)
        {
            targetPos = nearestSafe.transform.position;
            targetPos += currentRandomOffset;
        }
    }

    Color oldGColor;
    const float minTargetDist = 0.2f;
    /// <summary>
    /// Kept between calls, so the lowest hp seen persists while a hot sensor exists.
    /// </summary>
    float lowestHP = float.MaxValue;
    GameObject acquiredTarget;

    List<Collider2D> safeZones;

    //Target offset when aiming
    Vector3 eMove;
    float sensorWidth;
    Vector3 targetRandomOffset;
    Vector3 currentRandomOffset;

    public GameObject wall;

    /// <summary>
    /// DrawHeatmap also updates highestHitSensor, which GetNearestSafePos and AcquireTarget read.
    /// </summary>
    private void OnDrawGizmos()
    {
        oldGColor = Gizmos.color;
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(targetPos, minTargetDist);
        Gizmos.color = oldGColor;

        DrawHeatmap();
    }

    /// <summary>
    /// Picks the live enemy with the lowest hp. While a column is hot the lowest hp seen is kept,
    /// so the target changes only to an enemy at or below it.
    /// </summary>
    public GameObject AcquireTarget ()
    {
        acquiredTarget = null;

        // With no hot sensor, the remembered hp is reset and any live enemy can be chosen.
        if (highestHitSensor == null)
        {
            lowestHP = float.MaxValue;
        }

        foreach (Enemy e in GameManager.enemyList)
        {
            // The <= lets a later enemy with equal hp win. If every live enemy has hp above the
            // remembered value, this returns null.
            if (e != null && e.isActiveAndEnabled && e.hp > 0 && e.hp <= lowestHP)
            {
                lowestHP = e.hp;
                acquiredTarget = e.gameObject;
            }
        }

        return acquiredTarget;
    }

    /// <summary>
    /// With several of these running on one collider, the first to finish turns it back on.
    /// </summary>
    public IEnumerator ReactiveSensor(Collider2D col, bool x2 = false)
    {
        col.enabled = false;
        yield return new WaitForSeconds(delayReactive * (x2 ? 3 : 1));
        col.enabled = true;
    }

    private void OnEnable()
    {
        //Delay is necessary to get the correct screen/safety zone dimensions
        StartCoroutine(DelayInit());
    }

    /// <summary>
    /// Picks the sensor with the most enemy contacts, keeping the earlier sensor on ties. If every
    /// count is zero, the previous choice is left unchanged.
    /// </summary>
    public void DrawHeatmap()
    {
        if (sensors == null) return;

        int highestHit = 0;
        foreach (var h in sensors)
        {
            if (h.enemyHits > highestHit)
            {
                highestHit = h.enemyHits;
                highestHitSensor = h;
            }
        }
    }

    MGPlayerAI_Sensor highestHitSensor;

    IEnumerator DelayInit ()
    {
        yield return new WaitForEndOfFrame();

        halfScreenWidth = screenWidth / 2;
        halfScreenHeight = screenHeight / 2;
        uop = FindObjectOfType<UbhObjectPool>();
        // Integer division rounds down to even, for example 21 becomes 20.
        sensorCount = (sensorCount / 2) * 2;

        // Re-enabling rebuilds the grid, so old cells are destroyed first.
        if (sensors != null)
        {
            foreach (var s in sensors)
            {
                Destroy(s.gameObject);
            }
        }

        // With defaults, cells are 7 / 20 = 0.35 wide, and there are floor(12.5 / 1) = 12 rows.
        sensorWidth = screenWidth / sensorCount;
        rowCount = Mathf.FloorToInt(screenHeight / sensorHeight);

        sensors = new List<MGPlayerAI_Sensor>();

        // Puts the grid origin at the bottom-left corner, with the first column centred half a
        // cell in.
        transform.position = new Vector3(-screenWidth / 2f + sensorWidth / 2f, -screenHeight / 2f);

        for (int y = 0; y < rowCount; y++)
        {
            for (int x = 0; x < sensorCount; x++)
            {
                MGPlayerAI_Sensor sensor = CreateSensor(sensorWidth);
                sensors.Add(sensor);
                // Local x is divided by the parent's world x scale to keep world spacing at
                // sensorWidth; y is not scaled.
                sensor.transform.localPosition = new Vector3(x * sensorWidth / transform.lossyScale.x, y * sensorHeight, 0);
            }
        }

        targetPos = transform.position;
        // Replaces the inspector value with the Enemy and EnemyBullet layers, which SurroundScan
        // and the sensors use.
        layerDanger = LayerMask.GetMask("Enemy", "EnemyBullet");
    }

    IEnumerator ChangeOffset ()
    {
        // Every second, picks a new jitter within 0.3 units and starts a fresh coroutine to
        // repeat.
        targetRandomOffset = Random.insideUnitCircle * 0.3f;
        yield return new WaitForSeconds(1f);
        StartCoroutine(ChangeOffset());
    }

    void Awake ()
    {
        instance = this;
    }

    public static MGPlayerAI instance;

    /// <summary>
    /// Returns whether or not enemy danger was detected nearby
    /// </summary>
    /// <returns>bool</returns>
    public bool SurroundScan()
    {
        if (canIgnoreEvade || useMelee) return false;

        // 360 / 16 is integer division, so the rays are 22 degrees apart, starting from right and
        // turning counterclockwise.
        float rotStep = 360 / surroundSteps;
        bool dangerIsClose = false;
        Vector2 dir = Vector2.down;
        surroundExits.Clear();
        surroundDangerInvert.Clear();

        float finalDist = surroundDist;
        float baseScanRadius = surroundDist * 0;
        float scanMultUp = surroundDist * (0.6f);
        float scanMultVertical = surroundDist * (0.4f);

        for (int i = 0; i < surroundSteps; i++)
        {
            dir = Quaternion.Euler(0, 0, rotStep * i) * Vector3.right;
            // Ray length depends on direction. It is longest straight up (1.2 + 0.8 = 2 with
            // surroundDist 2), 0.8 straight down and 0.6 sideways, so danger ahead is seen sooner.
            finalDist = baseScanRadius 
                + (scanMultUp) * ((dir.y + 1) * 0.5f) 
                + (scanMultVertical) * (1 - Mathf.Abs(dir.x));

            // A circle of radius minTargetDist (0.2) swept from the player only against the danger
            // layers.
            RaycastHit2D hit = Physics2D.CircleCast(
                PlayerController.Instance.transform.position,
                minTargetDist,
                dir,
                finalDist, layerDanger);

            if (hit.collider != null)
            {
                dangerIsClose = true;
                Debug.DrawLine(Player.Instance.transform.position, (Vector2)Player.Instance.transform.position + dir * finalDist, Color.red);
                // Stores the opposite of each blocked direction, so their sum points away from the
                // bulk of the danger.
                surroundDangerInvert.Add(-dir);
            }
            else
            {
                surroundExits.Add(dir);
                Debug.DrawLine(Player.Instance.transform.position, (Vector2)Player.Instance.transform.position + dir * finalDist, Color.cyan);
            }
        }

        //Find the closest exit
        //Closest exit will have nonzero distance to everything
        //So, move to the safest zone RELATIVE to the closest exit
        //Modify the resulting direction with the exit invert
        if (dangerIsClose && surroundExits.Count > 0)
        {
            //Sum enemy danger
            Vector2 dangerSum = surroundDangerInvert[0];
            if (surroundDangerInvert.Count > 1)
            {
                for (int i = 1; i < surroundDangerInvert.Count; i++)
                {
                    dangerSum += surroundDangerInvert[i];
                }
            }

            //Calculate closest exit
            Vector2 vecToBottomScreen = new Vector3(0, -screenHeight * 0.4f) - Player.Instance.transform.position;
            float leastAngle = float.MaxValue;
            foreach (var exit in surroundExits)
            {
                // The free ray with the smallest absolute angle to that vector counts as the
                // closest exit.
                float angle = Mathf.Abs(Vector2.SignedAngle(vecToBottomScreen, exit));
                if (angle < leastAngle)
                {
                    leastAngle = angle;
                    dir = exit;
                }
            }
            dir *= 2;
            dir += dangerSum;

            //Find the safest relative zone
            Vector2 safestRelativeExit = dir;
            float highestRel = 0;
            float curRel = 0;
            foreach (var exit in surroundExits)
            {
                //Relative distance to every other exit from the calculated exit
                curRel = (Physics2D.CircleCast(
                PlayerController.Instance.transform.position,
                minTargetDist, exit, halfScreenWidth, layerDanger).point -
                (Vector2)Player.Instance.transform.position).sqrMagnitude;

                if (curRel > highestRel)
                {
                    highestRel = curRel;
                    safestRelativeExit = exit;
                }
            }
            // The result is 2 × closest exit + danger sum + 4 × safest exit. For example, exit (0,
            // -1), one danger above giving (0, -1), and safest (0, -1) give (0, -7), which Update
            // normalizes.
            dir += safestRelativeExit * 4;

            Debug.DrawLine(Player.Instance.transform.position, (Vector2)Player.Instance.transform.position + dir * 2, Color.green);
            // Only updated when there is danger and at least one free ray; if all 16 rays are
            // blocked, the previous direction stays.
            escapeDir = dir;
        }

        return dangerIsClose;
    }
}
