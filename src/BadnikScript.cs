/*
 * A walking enemy that moves back and forth on terrain blocks. It turns around at walls, at the
 * edge of the floor it stands on, or after a set time, and it breaks apart when the player hits
 * it. Each physics step FixedUpdate eases the mesh's yaw toward the facing direction, gathers
 * nearby colliders and runs the current state delegate. Both states call SimpleGroundMotion, which
 * moves the object along x and then tests the gathered colliders in a space of 32 pixels per world
 * unit. That test snaps the object onto floors and against walls, and it sets hitWall,
 * wallDirection and onCliff. StateTrundle reads those results to switch to StateTurn, and
 * StateTurn restores walking speed once turnTime has run out.
 */
using System;
using UnityEngine;

[Serializable]
public class BadnikScript : MonoBehaviour
{
    /// <summary>
    /// Signature of the state methods; an instance is stored in the state field as object and cast
    /// back in ExecuteState.
    /// </summary>
    private delegate void StateDelegate();

    public Transform myMesh;
    public GameObject myAnimal;
    public GameObject myExplosion;
    public GameObject myParticle1;
    public GameObject myParticle2;

    public float myExplosionLife;
    public float myAnimalLife;
    public float myParticle1Life;
    public float myParticle2Life;

    public float trundleSpeed;
    public float trundleTime;
    public float turnTime;

    /// <summary>
    /// Holds the current StateDelegate, first set in Start and replaced by StateTrundle and
    /// StateTurn when they change state.
    /// </summary>
    private object state;
    /// <summary>
    /// Set by HitByPlayer; once true, FixedUpdate returns before any movement or state logic.
    /// </summary>
    private bool gone;

    private float timer;
    private float turnTimer;

    /// <summary>
    /// Mesh yaw in degrees: 0 when facing right (facingDirection 1) and 180 when facing left; the
    /// constructor's 180 matches the initial facingDirection of -1.
    /// </summary>
    private float turnAngle;

    private float trundleTimer;

    public Collider[] blockCollisionArray;

    private float deltaStep;

    /// <summary>
    /// Last step's rounded position and box edges; badnikLeftPrevious and badnikRightPrevious
    /// decide whether a stopping slope block was reached from outside its edge.
    /// </summary>
    private float badnikXPrevious;
    private float badnikYPrevious;
    private int badnikLeftPrevious;
    private int badnikTopPrevious;
    private int badnikRightPrevious;
    private int badnikBottomPrevious;

    private float badnikXRound;
    private float badnikYRound;

    /// <summary>
    /// Pixel-space position (world times 32); the box spans x-10 to x+10 and y-40 to y+20, so it is
    /// 60 pixels tall and reaches 40 below the position.
    /// </summary>
    private float badnikX;
    private float badnikY;

    private int badnikLeft;
    private int badnikRight;
    private int badnikTop;
    private int badnikBottom;

    private int tBoxLeft;
    private int tBoxTop;
    private int tBoxRight;
    private int tBoxBottom;

    private float tBoxWidth;
    private float tBoxHeight;
    private float tBoxAngle;
    private float tBoxAngleCeiling;

    private int cBoxLeft;
    private int cBoxTop;
    private int cBoxRight;
    private int cBoxBottom;

    private float cBoxAngle;
    private float cBoxAngleCeiling;

    private float cBoxShowAngle;
    private float cBoxShowAngleCeiling;

    private float xSpeed;
    private float ySpeed;
    private float groundSpeed;
    private float facingDirection = -1;

    private bool onGround;
    private bool onGuide;
    /// <summary>
    /// -1 when the position is left of the span of floor blocks touched last step, 1 when right of
    /// it, 0 otherwise.
    /// </summary>
    private int onCliff;

    private TerrainBlockInit cBlockWallID;
    private TerrainBlockInit cBlockFloorID;
    private TerrainBlockInit cBlockCeilingID;

    public Vector3 groundHeight;

    public float ceilingLevel;

    public float wallLevel;
    public float wallDirection;

    public float groundAngle;
    public float groundAngleDegrees;
    /// <summary>
    /// Bit mask ANDed with each block's blockLayer; blocks sharing no bit are ignored.
    /// </summary>
    public int groundLayer = 1;

    public int groundLevel;

    public float angleMode;
    public float apparentAngle;

    public bool hitCeiling;
    public bool hitWall;
    public bool hitFloor;

    public float ceilAngle;
    public float ceilAngleDegrees;

    public BadnikScript()
    {
        turnAngle = 180;
    }

    public virtual void Start()
    {
        trundleTimer = trundleTime;
        turnTimer = turnTime;

        state = new StateDelegate(StateTrundle);

        groundSpeed = trundleSpeed * facingDirection;
    }

    public virtual void FixedUpdate()
    {
        // Converts the step length into 60 Hz frames, so speeds and timers are per-frame amounts;
        // a 0.02 s step gives 1.2.
        deltaStep = Time.deltaTime * 60;

        if (gone)
        {
            return;
        };

        ResetUpdateFlags();

        // Yaw moves 5 degrees per 60 Hz frame toward 0 or 180, so a full half turn takes 36
        // frames, or 0.6 s.
        if (facingDirection == 1)
        {
            if (turnAngle != 0)
            {
                turnAngle -= 5 * deltaStep;

                if (turnAngle < 0)
                {
                    turnAngle = 0;
                };
            };
        }
        else if (turnAngle != 180)
        {
            turnAngle += 5 * deltaStep;

            if (turnAngle > 180)
            {
                turnAngle = 180;
            };
        };

        // Resetting before Rotate makes the yaw absolute rather than added to last step's
        // rotation.
        myMesh.rotation = Quaternion.Euler(0, 0, 0);

        myMesh.Rotate(Vector3.up, turnAngle, Space.World);

        // A radius of 2 world units is 64 pixels, which covers the 20 by 60 pixel box; mask -1
        // includes all layers, and SimpleGroundMotion reads the result in this same step.
        blockCollisionArray = Physics.OverlapSphere(transform.position, 2, -1);

        ExecuteState(state);
    }

    public virtual void ResetUpdateFlags()
    {
        cBlockWallID = null;
        cBlockFloorID = null;
        cBlockCeilingID = null;

        hitWall = false;
        hitCeiling = false;
        hitFloor = false;
    }

    /// <summary>
    /// Throws InvalidCastException if the value is not a StateDelegate.
    /// </summary>
    public virtual void ExecuteState(object stateFunction)
    {
        ((StateDelegate)stateFunction)();
    }

    public virtual void StateTrundle()
    {
        // Motion runs first, so the hit flags and onCliff tested below describe this step.
        SimpleGroundMotion();

        // wallDirection points away from the wall (1 after hitting one while moving left), so the
        // turn faces away from it.
        if (hitWall)
        {
            facingDirection = wallDirection;

            state = new StateDelegate(StateTurn);

            groundSpeed = 0;
        };

        // Turns only when moving toward the side whose edge the position has passed; moving away
        // from it keeps trundling.
        if (onCliff == -1 && groundSpeed < 0 || onCliff == 1 && groundSpeed > 0)
        {
            // Face away from the drop, as the wall turn faces away from the wall.
            facingDirection = -onCliff;

            state = new StateDelegate(StateTurn);

            groundSpeed = 0;
        };

        // This timer runs regardless of the tests above; when it expires it resets, enters
        // StateTurn and flips whatever facing is current at that point.
        trundleTimer -= deltaStep;

        if (trundleTimer <= 0)
        {
            trundleTimer = trundleTime;

            state = new StateDelegate(StateTurn);

            groundSpeed = 0;

            facingDirection *= -1;
        };
    }

    /// <summary>
    /// Motion still runs with zero groundSpeed, so floor snapping continues during the pause; after
    /// turnTime the speed is restored, signed by facingDirection.
    /// </summary>
    public virtual void StateTurn()
    {
        SimpleGroundMotion();

        turnTimer -= deltaStep;

        if (turnTimer <= 0)
        {
            turnTimer = turnTime;

            state = new StateDelegate(StateTrundle);

            groundSpeed = trundleSpeed * facingDirection;
        };
    }

    public virtual void SimpleGroundMotion()
    {
        var changedDirection = false;

        // groundSpeed is in world units per 60 Hz frame, scaled by deltaStep below.
        xSpeed = groundSpeed;

        Vector3 position = transform.position;
        position.x += xSpeed * deltaStep;
        transform.position = position;

        // The previous values are saved before the box is recomputed from the new position.
        badnikXPrevious = badnikXRound;
        badnikYPrevious = badnikYRound;
        badnikLeftPrevious = badnikLeft;
        badnikTopPrevious = badnikTop;
        badnikRightPrevious = badnikRight;
        badnikBottomPrevious = badnikBottom;

        // Example: x = 1.5 gives 48 pixels, left edge 38 and right edge 58; a fractional x makes
        // the box 21 wide, because the right edge uses Ceil on the unrounded value.
        badnikX = transform.position.x * 32;
        badnikY = transform.position.y * 32;
        badnikXRound = Mathf.Floor(badnikX);
        badnikYRound = Mathf.Floor(badnikY);

        badnikLeft = Convert.ToInt32(badnikXRound - 10);
        badnikTop = Convert.ToInt32(badnikYRound + 20);
        badnikRight = Convert.ToInt32(Mathf.Ceil(transform.position.x * 32) + 10);
        badnikBottom = Convert.ToInt32(badnikYRound - 40);

        TerrainBlockInit terrain;

        // The bounds start inverted, right edge as xLeft and left edge as xRight, so the first
        // floor block replaces both; they end as the minimum left and maximum right of all floor
        // blocks found.
        var xLeft = badnikRight;
        var xRight = badnikLeft;

        for (int i = 0, count = blockCollisionArray.Length; i < count; ++i)
        {
            tBoxLeft = Convert.ToInt32(Mathf.Floor(blockCollisionArray[i].collider.bounds.min.x * 32));
            tBoxTop = Convert.ToInt32(Mathf.Floor(blockCollisionArray[i].collider.bounds.max.y * 32));
            tBoxRight = Convert.ToInt32(Mathf.Floor(blockCollisionArray[i].collider.bounds.max.x * 32));
            tBoxBottom = Convert.ToInt32(Mathf.Floor(blockCollisionArray[i].collider.bounds.min.y * 32));
            terrain = (TerrainBlockInit)blockCollisionArray[i].GetComponent(typeof(TerrainBlockInit));

            // Colliders without a TerrainBlockInit are skipped, including the enemy's own
            // collider.
            if (terrain == null)
            {
                continue;
            };

            // Inclusive box overlap in pixel space, plus the layer mask test.
            if (badnikLeft <= tBoxRight && badnikRight >= tBoxLeft && (badnikTop >= tBoxBottom && badnikBottom <= tBoxTop) && (terrain.blockLayer & groundLayer) != 0)
            {
                // Wall candidates: a type 0 block whose top reaches the position's height or that
                // has stop set, a type 1 block with stop whose right edge was left of the box last
                // step, or a type 4 block with stop whose left edge was right of it.
                if (terrain.type == 0 && (tBoxTop >= badnikYRound || terrain.stop != 0) || terrain.type == 1 && badnikLeftPrevious > tBoxRight && terrain.stop != 0 || terrain.type == 4 && badnikRightPrevious < tBoxLeft && terrain.stop != 0)
                {
                    // With y at 100, a block top of 85 counts as a wall, while a top of 81 or
                    // lower falls through to the floor test.
                    if (!(tBoxTop <= badnikYRound - 19) && terrain.type != 2 && terrain.type != 3)
                    {
                        // The nearest wall is kept: the smallest left edge when moving right and
                        // the largest right edge when moving left; at zero speed only the first
                        // block found is kept.
                        if (!cBlockWallID)
                        {
                            cBlockWallID = terrain;

                            cBoxLeft = tBoxLeft;
                            cBoxRight = tBoxRight;
                        }
                        else if (groundSpeed > 0 && tBoxLeft < cBoxLeft)
                        {
                            cBlockWallID = terrain;

                            cBoxLeft = tBoxLeft;
                        }
                        else if (groundSpeed < 0 && tBoxRight > cBoxRight)
                        {
                            cBlockWallID = terrain;

                            cBoxRight = tBoxRight;
                        };

                        hitWall = true;

                        continue;
                    };
                };

                // A block is a floor candidate when its top is at most 20 pixels below y, or when
                // its drop is 0.
                if (tBoxTop >= badnikYRound - 20 || terrain.drop == 0)
                {
                    var factor = 0f;

                    var blockType = terrain.type;

                    // On a type 1 slope the surface height follows the box's right edge. With
                    // width 64, height 32 and the right edge 16 past the block's left, factor is
                    // 0.25 and the top drops by 24. Past the far edge the height clamps, and
                    // non-terminal blocks switch to the flat angle.
                    if (blockType == 1)
                    {
                        tBoxWidth =
                            blockCollisionArray[i].collider.bounds.size.x * 32;
                        tBoxHeight =
                            blockCollisionArray[i].collider.bounds.size.y * 32;
                        factor = ((badnikRight - tBoxLeft) / tBoxWidth);
                        tBoxAngle =
                            terrain.angle;

                        if (factor > 1)
                        {
                            factor = 1;

                            if (!terrain.terminal)
                            {
                                tBoxAngle = angleMode * Mathf.Deg2Rad;
                            };
                        };

                        // A checked cast throws OverflowException if the result leaves int range.
                        tBoxTop = checked((int)(tBoxTop - tBoxHeight * (1 - factor)));
                    }
                    else if (blockType == 4)
                    {
                        tBoxWidth =
                            blockCollisionArray[i].collider.bounds.size.x * 32;
                        tBoxHeight =
                            blockCollisionArray[i].collider.bounds.size.y * 32;
                        factor = ((badnikLeft - tBoxLeft) / tBoxWidth);
                        tBoxAngle =
                            terrain.angle;

                        if (factor < 0)
                        {
                            factor = 0;

                            if (!terrain.terminal)
                            {
                                tBoxAngle = angleMode * Mathf.Deg2Rad;
                            };
                        };

                        tBoxTop = checked((int)(tBoxTop - (tBoxHeight * factor)));
                    }
                    else
                    {
                        tBoxAngle = angleMode * Mathf.Deg2Rad;
                    };

                    // Only surfaces at or above the box bottom count, and the highest one supplies
                    // the angles.
                    if (tBoxTop >= badnikBottom)
                    {
                        if (!cBlockFloorID || tBoxTop > cBoxTop)
                        {
                            cBlockFloorID = terrain;

                            cBoxTop = tBoxTop;
                            cBoxBottom = tBoxBottom;

                            cBoxAngle = tBoxAngle;

                            cBoxShowAngle =
                                terrain.showAngle;
                        };

                        if (tBoxLeft < xLeft)
                        {
                            xLeft = tBoxLeft;
                        };

                        if (tBoxRight > xRight)
                        {
                            xRight = tBoxRight;
                        };

                        hitFloor = true;
                    };
                };
            };
        };

        // Snapping 11 pixels from the wall puts the 10-pixel half-width one pixel clear of it; at
        // zero speed nothing moves and wallDirection keeps its old value.
        if (hitWall)
        {
            if (groundSpeed < 0)
            {
                badnikX = cBoxRight + 11;
                badnikLeft = Convert.ToInt32(badnikX - 10);
                badnikRight = Convert.ToInt32(badnikX + 10);

                changedDirection = true;

                groundSpeed = 0;
                wallDirection = 1;
            }
            else if (groundSpeed > 0)
            {
                badnikX = cBoxLeft - 11;
                badnikLeft = Convert.ToInt32(badnikX - 10);
                badnikRight = Convert.ToInt32(badnikX + 10);

                changedDirection = true;

                groundSpeed = 0;
                wallDirection = -1;
            };
        };

        if (hitFloor)
        {
            // Placing y 20 above the surface leaves the box bottom 20 below it, so the same block
            // still overlaps and counts as floor next step.
            badnikY = cBoxTop + 20;
            badnikTop = Convert.ToInt32(badnikY + 20);
            badnikBottom = Convert.ToInt32(badnikY - 40);

            changedDirection = true;
            onGround = true;

            groundAngle = cBoxAngle;
            groundAngleDegrees = groundAngle * Mathf.Rad2Deg;

            // Normalises the angle into the range 0 to below 360.
            while (groundAngleDegrees < 0)
            {
                groundAngleDegrees += 360;
            };

            while (groundAngleDegrees >= 360)
            {
                groundAngleDegrees -= 360;
            };

            // showAngle is stored plus one, with 0 meaning none; a showAngle of 46 shows as 45.
            if (cBoxShowAngle != 0)
            {
                apparentAngle = cBoxShowAngle - 1;
            }
            else
            {
                apparentAngle = groundAngleDegrees;
            };

            onCliff = 0;

            if (badnikX < xLeft)
            {
                onCliff = -1;
            };

            if (badnikX > xRight)
            {
                onCliff = 1;
            };
        }
        else
        {
            onGround = false;
        };

        // Writes back only after a snap; with only a floor hit, badnikX still equals the current x
        // times 32, so x is unchanged.
        if (changedDirection)
        {
            Vector3 position1 = transform.position;
            position1.x = badnikX / 32;
            transform.position = position1;

            Vector3 position2 = transform.position;
            position2.y = badnikY / 32;
            transform.position = position2;
        };
    }

    public virtual void HitByPlayer()
    {
        // Removing the collider stops further hits, while the root object survives 2.5 s, so the
        // AudioSource started below is not destroyed at once.
        Destroy(collider);
        Destroy(gameObject, 2.5f);
        Destroy(myMesh.gameObject);

        // Each effect is spawned at the mesh position and destroyed after its own lifetime field.
        UnityEngine.Object exp = Instantiate(myExplosion, myMesh.transform.position, Quaternion.Euler(0, 90, 0));

        Destroy(exp, myExplosionLife);

        exp = Instantiate(myAnimal, myMesh.transform.position, Quaternion.Euler(0, 90, 0));

        Destroy(exp, myAnimalLife);

        exp = Instantiate(myParticle1, myMesh.transform.position, Quaternion.Euler(0, 0, 0));

        Destroy(exp, myParticle1Life);

        exp = Instantiate(myParticle2, myMesh.transform.position, Quaternion.Euler(0, 90, 0));

        Destroy(exp, myParticle2Life);

        audio.Play();

        gone = true;
    }

    public virtual void Main()
    {
    }
}
