/*
 * Runs the player dog on each physics step. FixedUpdate reads hanging input or runs the ground
 * movement chain, then checks for ground, counts down the jump delay, detects a fall below y 0,
 * regenerates smarts and updates the scared state. Movement and jump input run before
 * CheckForGround in the same step, so jumps use the grounded value from the previous step. Other
 * components add per-step velocity through applyExternalForce, which is applied once and cleared
 * inside ProcessMovementKeys. Death through getHit runs die, which disables the colliders, while
 * respawnBalthazar re-enables them and moves the dog to the last checkpoint or the start location.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BalthazarController : Mob
{

    /// <summary>
    /// Velocity added to r.velocity once per movement step and then zeroed; callers add and remove
    /// contributions through applyExternalForce and substractExternalForce.
    /// </summary>
    public UnityEngine.Vector2 externalForces = new UnityEngine.Vector2(0, 0);
    /// <summary>
    /// A vertical velocity that Jump sets or adds, not a force; with the defaults it exceeds
    /// speedCapY (10), so capSpeed clamps it on the next movement step.
    /// </summary>
    public float jumpForce = 300f;
    /// <summary>
    /// Seconds after each landing during which Jump does nothing; CheckForGround loads it into
    /// delayCounter.
    /// </summary>
    public float jumpDelay = 1f;
    public float moveForce = 10f;
    /// <summary>
    /// Ground input sets vx to moveDir times this; ice input adds a tenth of it per step.
    /// </summary>
    public float maxSpeedX = 5f;
    public GameObject checkpoint = null;
    public GameLoop gl;
    /// <summary>
    /// Added once per FixedUpdate and not scaled by time: at a 0.02 s step, 0.001 gives 0.05 per
    /// second, so refilling from 0 to maxSmarts 10 takes 200 s.
    /// </summary>
    public float smartsRegenRate = 0.001f;
    public float maxSmarts = 10f;
    /// <summary>
    /// Stays true for the jumpMercy grace time after contact is lost; Jump and FallOff clear it at
    /// once.
    /// </summary>
    public bool grounded = false;
    /// <summary>
    /// Per-axis limits that capSpeed applies after steering and external forces.
    /// </summary>
    public float speedCapY = 10;
    public float speedCapX = 10;
    public Rigidbody2D r;
    public UnityEngine.Vector2 velocityForShow;
    public bool fightingBoss = false;
    public AudioSource audioSource;
    public AudioClip JumpSound;
    public AudioClip ScaredSound;
    public AudioClip DeathSound;
    public AudioClip LandingSound;
    private float moveDir = 0f;
    private float lastSmarts;

    public float smarts = 0f;
    /// <summary>
    /// Jump is blocked while this is above 0; it counts down by fixedDeltaTime and may end slightly
    /// negative.
    /// </summary>
    public float delayCounter = 0f;
    private float jumpMercy = 0.2f;
    /// <summary>
    /// The collider found under the box cast while standing; FallOff turns it into a trigger to
    /// drop through it.
    /// </summary>
    private Collider2D currentPlatform = null;
    private Collider2D lastPlatform = null;
    /// <summary>
    /// While true, the jump key pees on checkpoint's Hydrant instead of jumping, so checkpoint must
    /// be assigned whenever this is set.
    /// </summary>
    public bool atCheckpoint = false;
    public bool isSlippery = false;

    private bool scaredSoundPlayed = false;
    private float groundedDelay;
    /// <summary>
    /// Allows one jump without ground contact; Jump clears it whether or not the jump happens.
    /// </summary>
    public bool jumpMidAir = false;
    /// <summary>
    /// Switches FixedUpdate to ProcessHangingMovementKeys; hangedOnObject must be non-null while
    /// this is true.
    /// </summary>
    public bool hanging = false;
    public Hangable hangedOnObject = null;
    /// <summary>
    /// Blocks steering and facing but, unlike frozen, still lets external forces and jumps through.
    /// </summary>
    public bool frozenControls = false;
    internal bool holdingBall = false;
    /// <summary>
    /// Guards FallOffScreen so the fall death fires once; respawnBalthazar clears it.
    /// </summary>
    public bool dead = false;


    private void Start()
    {
        gl = GameObject.Find("GameLoop").GetComponent<GameLoop>();
        a = GetComponent<Animator>();
        r = GetComponent<Rigidbody2D>();
        smarts = 10f;
        lastSmarts = smarts;
        disableEmotionParticleSystems();
        disableMoveParticleSystems();
        groundedDelay = jumpMercy;
        loadSounds();
        this.applyEffect(new FreezeEffect(1f));
        this.applyEffect(new AppearEffect(1f));
    }

    public void getHit(GameObject g, float smartsHitFactor)
    {
        float hitDirection = 0;
        // Gives the direction away from g: the player at x 5 and g at x 3 gives +1, equal x also
        // gives +1 from Mathf.Sign, and a null g gives 0.
        if (g != null) hitDirection = Mathf.Sign(transform.position.x - g.transform.position.x);
        // die plays no sound itself, so the death sound is started here first.
        audioSource.clip = DeathSound;
        audioSource.Play();
        die(hitDirection);
    }

    private void loadSounds()
    {
        audioSource = GameObject.Find("BalthazarAudio").GetComponent<AudioSource>();
        ScaredSound = UnityEngine.Resources.Load<AudioClip>("Sounds/Bark");
        JumpSound = UnityEngine.Resources.Load<AudioClip>("Sounds/Jump");
        DeathSound = UnityEngine.Resources.Load<AudioClip>("Sounds/Death");
        LandingSound = UnityEngine.Resources.Load<AudioClip>("Sounds/Landing");
    }

    private void disableMoveParticleSystems()
    {
        GameObject.Find("MoveParticles").GetComponent<ParticleSystem>().Stop();
        GameObject.Find("JumpParticles").GetComponent<ParticleSystem>().Stop();
    }

    void FixedUpdate()
    {
        if (!hanging)
        {
            ProcessMovementKeys(); //ignore all input and basic movements if hanging
        }
        else
        {
            ProcessHangingMovementKeys();
        }
        velocityForShow = r.velocity;
        CheckForGround();
        ProcessJumpDelay();
        FallOffScreen();
        RegenerateSmarts();
        displayScaredAnimation();
        moveJumpParticleSystem(false);
    }

    private void moveJumpParticleSystem(bool moveAnyways)
    {
        // Moved only while stopped or when forced, so a puff that is still playing stays where it
        // was emitted instead of following the dog.
        if (GameObject.Find("JumpParticles").GetComponent<ParticleSystem>().isStopped || moveAnyways)
        {
            GameObject.Find("JumpParticles").transform.position = transform.position + new Vector3(0, -0.362f, 0);
        }
    }


    private void ProcessHangingMovementKeys()
    {
        moveDir = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");
        // When vertical input outweighs horizontal, the horizontal input is dropped: horizontal
        // 0.3 with vertical 0.8 gives moveDir 0.
        if (Mathf.Abs(vertical) > Mathf.Abs(moveDir)) moveDir = 0;

        bool space = false;
        if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Joystick1Button0))
        {
            space = true;
        }
        // After the zeroing above, this holds exactly when vertical input dominated and is
        // nonzero; a held jump key takes priority, and both calls repeat on every step while the
        // input lasts.
        if (Mathf.Abs(vertical) > Mathf.Abs(moveDir) && !space)
        {
            hangedOnObject.jumpOffVertically(vertical);
        }
        if (space)
        {
            // moveDir is 0 here whenever vertical input outweighed horizontal.
            hangedOnObject.jumpOffHorizontally(moveDir);
        }
    }

    private void displayScaredAnimation()
    {
        // At or below 0.1 smarts the scared animation shows; the bark plays once per drop and is
        // re-armed when smarts rise above the threshold.
        if (smarts <= 0.1f)
        {
            if (!scaredSoundPlayed)
            {
                audioSource.clip = ScaredSound;
                audioSource.Play();
                scaredSoundPlayed = true;
            }
            this.a.SetBool("Scared", true);
        }
        else
        {
            this.a.SetBool("Scared", false);
            scaredSoundPlayed = false;
        }
    }

    private void RegenerateSmarts()
    {
        // Can pass maxSmarts by one increment for a step: 9.9995 becomes 10.0005, and the else
        // branch clamps it to 10 on the next step.
        if (smarts < maxSmarts)
        {
            smarts += smartsRegenRate;
        }
        else
        {
            smarts = maxSmarts;
        }
    }

    private void ProcessJumpDelay()
    {
        if (delayCounter > 0)
        {
            delayCounter -= Time.fixedDeltaTime;
        }
    }

    public void ohNoesGotHit(Enemy enemy)
    {
        if (enemy != null)
        {
            // The enemy's own effect is applied before the death sequence starts.
            enemy.specialHitEffect(this);
            getHit(enemy.gameObject, 0);
        }
        else getHit(null, 0);
    }

    private void CheckForGround()
    {
        // The first cast reaches only 0.05 units below this box, so it finds only ground in near
        // contact.
        Vector2 size = new Vector2(0.45f,0.3f);
        Vector2 origin = (Vector2)transform.position + new Vector2(0.01f, -0.21f);

        // Combines the Ground and FallingPlatforms layer bits into one mask.
        int layerMask = ((1 << LayerMask.NameToLayer("Ground")) | (1 << LayerMask.NameToLayer("FallingPlatforms")));


        RaycastHit2D collision = Physics2D.BoxCast(origin, size, 0, new Vector2(0, -1), 0.05f, layerMask);
        if (collision.collider != null)
        {
            // Contact counts only while the dog is not rising, so moving upward through a one-way
            // platform does not ground it.
            if (r.velocity.y <= 0)
            {
                currentPlatform = collision.collider;
                // The first grounded step is a landing: it arms the jump delay and emits a puff at
                // the feet, and later grounded steps stop the emission.
                if (!grounded)
                {
                    delayCounter = jumpDelay;
                    moveJumpParticleSystem(true);
                    enableJumpingParticleSystem();
                }else
                {
                    DisableJumpParticleSystem();
                }
                a.SetBool("Jumping", false);
                


                // The platform tag chooses ice movement for the next movement step.
                if (collision.collider.gameObject.tag == "Slippery")
                {
                    isSlippery = true;
                }
                else
                {
                    isSlippery = false;
                }
                grounded = true;
                // Each grounded step refills the grace time.
                groundedDelay = jumpMercy;
            } else
            {
                isSlippery = false;
                // Grace window: grounded stays true for jumpMercy (0.2 s, about 10 steps at 0.02
                // s) after contact is lost. The countdown is refilled on landing and when it runs
                // out.
                if (grounded)
                {
                    groundedDelay -= Time.fixedDeltaTime;
                    if (groundedDelay < 0)
                    {
                        grounded = false;
                        groundedDelay = jumpMercy;
                    }
                }else
                {
                    grounded = false;
                }
            }
        }
        else
        {
            // Same grace countdown as when rising over ground, here when nothing is under the box
            // at all.
            isSlippery = false;
            if (grounded)
            {
                groundedDelay -= Time.fixedDeltaTime;
                if (groundedDelay < 0)
                {
                    grounded = false;
                    groundedDelay = jumpMercy;
                }
            }
            else
            {
                grounded = false;
            }
        }

        // A longer 1.7-unit cast on Ground only clears the jump animation while falling toward
        // ground, so the landing pose starts before contact.
        collision = Physics2D.BoxCast(origin, size, 0, new Vector2(0, -1), 1.7f, (1 << LayerMask.NameToLayer("Ground")));
        if (collision.collider != null)
        {
            if (r.velocity.y < 0)
            {
                a.SetBool("Jumping", false);
            }
        }
    }

    private void DisableJumpParticleSystem()
    {
        GameObject.Find("JumpParticles").GetComponent<ParticleSystem>().Stop();
    }

    public void applyExternalForce(UnityEngine.Vector2 f)
    {
        // Contributions add up within a step and are cleared only in ProcessMovementKeys, so
        // values added while hanging remain until hanging ends; while frozen they are cleared
        // without being applied.
        externalForces = externalForces + f;
    }

    public void substractExternalForce(UnityEngine.Vector2 f)
    {
        externalForces = externalForces - f;
    }

    private void Update()
    {
    }

    public void enableScareParticleSystem(float smartsChangeRate)
    {
        if (!GameObject.Find("ScareParticles").GetComponent<ParticleSystem>().isPlaying)
        {
            GameObject.Find("ScareParticles").GetComponent<ParticleSystem>().Play();
        }
        ParticleSystem.EmissionModule em = GameObject.Find("ScareParticles").GetComponent<ParticleSystem>().emission;
        // Emission scales with the change rate: 0.2 gives 10 particles per second. The
        // EmissionModule struct writes through to its particle system.
        em.rate = new ParticleSystem.MinMaxCurve(smartsChangeRate*50);
    }

    public void enableExcitementParticleSystem(float smartsChangeRate)
    {
        if (!GameObject.Find("ExcitementParticles").GetComponent<ParticleSystem>().isPlaying)
        {
            GameObject.Find("ExcitementParticles").GetComponent<ParticleSystem>().Play();
        }
        ParticleSystem.EmissionModule em = GameObject.Find("ExcitementParticles").GetComponent<ParticleSystem>().emission;
        em.rate = new ParticleSystem.MinMaxCurve(smartsChangeRate*50);
    }

    public void disableExcitementParticleSystem()
    {
        if (GameObject.Find("ExcitementParticles").GetComponent<ParticleSystem>().isPlaying)
        {
            GameObject.Find("ExcitementParticles").GetComponent<ParticleSystem>().Stop();
        }
    }

    public void disableScareParticleSystem()
    {
        if (GameObject.Find("ScareParticles").GetComponent<ParticleSystem>().isPlaying)
        {
            GameObject.Find("ScareParticles").GetComponent<ParticleSystem>().Stop();
        }
    }

    private void disableEmotionParticleSystems()
    {
        GameObject.Find("ScareParticles").GetComponent<ParticleSystem>().Stop();
        GameObject.Find("ExcitementParticles").GetComponent<ParticleSystem>().Stop();
    }

    private void ProcessMovementKeys()
    {
        moveDir = Input.GetAxis("Horizontal");
        // Frozen skips steering and external forces, but the cap, animation, force reset and jump
        // check below still run.
        if (!frozen)
        {
            if (!frozenControls)
            {
                if (isSlippery)
                {
                    moveOnSlipperyFloor();
                }else
                {
                    moveOnNormalFloor();
                }
            }
            // Added after steering so that moveOnNormalFloor, which sets vx directly, does not
            // overwrite it; capSpeed then bounds the sum.
            r.velocity += externalForces;
        }
        r.velocity = capSpeed(r.velocity);
        setWalkingAnimParameters();
        if (!frozenControls)
        {
            setSpriteDirection();
        }
        // Cleared on every step, so a caller must reapply its force each step for it to last.
        resetExternalForces();
        // Runs after capSpeed, so a jump velocity is capped only on the next step.
        processJumpKeys();
    }

    private void processJumpKeys()
    {
        // frozen gates both keys, so a frozen dog neither jumps nor drops through a platform.
        if ((Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Joystick1Button0)) && !frozen)
        {
            if (!atCheckpoint)
            {
                // Down plus jump drops through a one-way platform instead of jumping.
                if(Input.GetAxis("Vertical") < -0.5f)
                {
                    FallOff();
                }else if (grounded || jumpMidAir)
                {
                    if (!frozen)
                    {
                        Jump(true);
                    }
                }                
            }
            else if(!frozen && !checkpoint.GetComponent<Hydrant>().checkPoint)
            {
                // Only a hydrant that is not yet a checkpoint can be peed on; the dog stops, and
                // atCheckpoint is cleared so holding the key does not repeat this.
                checkpoint.GetComponent<Hydrant>().peeOnCheckPoint();
                r.velocity = new Vector2(0f, 0f);
                a.SetTrigger("Peeing");                
                atCheckpoint = false;
            }
        }
    }

    private void resetExternalForces()
    {
        externalForces = new Vector2(0, 0);
    }

    private void setSpriteDirection()
    {
        // Normally faces the input direction; on ice or while frozen it faces the direction of
        // travel. Flip ignores 0, so a stopped dog keeps its facing.
        if (moveDir != 0 && !frozen && !isSlippery)
        {
            Flip(System.Math.Sign(moveDir));
        }else
        {
            Flip(System.Math.Sign(r.velocity.x));
        }
    }

    private void setWalkingAnimParameters()
    {
        if (!isSlippery)
        {
            a.SetBool("IsSlipping", false);
            a.SetFloat("WalkingSpeed", Mathf.Abs(r.velocity.x));
        }else
        {
            a.SetBool("IsSlipping", true);
            a.SetFloat("WalkingSpeed", Mathf.Abs(r.velocity.x));
        }
    }

    private void moveOnNormalFloor()
    {
        // Above maxSpeedX, vx is clamped with its sign kept and input is ignored for that step: vx
        // 7 with maxSpeedX 5 and input -1 becomes 5, then -5 on the next step.
        if (Mathf.Abs(r.velocity.x) > maxSpeedX)
        {
            r.velocity = new Vector2(Mathf.Sign(r.velocity.x) * maxSpeedX, r.velocity.y);
        }
        else
        {
            // Set directly from input, so ground steering has no acceleration.
            r.velocity = new Vector2(moveDir * maxSpeedX, r.velocity.y);
        }
        // No input stops horizontal motion at once, even after the clamp above.
        if (moveDir == 0)
        {
            r.velocity = new Vector2(0, r.velocity.y);
        }
    }

    private void moveOnSlipperyFloor()
    {
        if (Mathf.Abs(r.velocity.x) > maxSpeedX)
        {
            r.velocity = new Vector2(Mathf.Sign(r.velocity.x) * maxSpeedX, r.velocity.y);
        }
        else
        {
            // Input adds a tenth of maxSpeedX per step and nothing brakes, so the dog slides: from
            // rest with full input, vx reaches 5 after 10 steps, 5.5 on the next, and is clamped
            // back to 5 on the step after.
            r.velocity = r.velocity + new Vector2(moveDir * maxSpeedX / 10, 0);
        }
    }

    private UnityEngine.Vector2 capSpeed(UnityEngine.Vector2 v)
    {
        UnityEngine.Vector2 value = v;

        // Each axis is clamped on its own, so the total speed can exceed either cap: with the
        // defaults (12, -15) becomes (10, -10).
        if (Math.Abs(value.x) > speedCapX)
        {
            value.x = speedCapX * Mathf.Sign(value.x);
        }

        if (Math.Abs(value.y) > speedCapY)
        {
            value.y = speedCapY * Mathf.Sign(value.y);
        }
        return value;
    }

    private void Flip(float moveDir)
    {
        if (moveDir == 0) return;
        if (moveDir > 0)
        {
            // The pee collider, the particle emitters and a held ball's local x are mirrored along
            // with the sprite.
            GameObject.Find("PeeCollider").transform.localScale = new Vector3(1, 1, 1);
            GameObject.Find("ParticleEmitters").transform.localScale = new Vector3(1, 1, 1);
            if (holdingBall)
            {
                GameObject.Find("ToyBall").transform.localPosition = new Vector3(0.453f, 0.04f, 0);
            }
            GetComponent<SpriteRenderer>().flipX = false;
        }
        else
        {
            GameObject.Find("ParticleEmitters").transform.localScale = new Vector3(-1, 1, 1);
            if (holdingBall)
            {
                GameObject.Find("ToyBall").transform.localPosition = new Vector3(-0.453f, 0.04f, 0);
            }
            GameObject.Find("PeeCollider").transform.localScale = new Vector3(-1, 1, 1);
            GetComponent<SpriteRenderer>().flipX = true;

        }
    }

    private void FallOff()
    {
        // Only a one-way effector platform the dog stands on can be dropped through; as a trigger
        // it lets the dog fall, and OnTriggerExit2D makes it solid again.
        if (grounded && currentPlatform.usedByEffector && currentPlatform.gameObject.GetComponent<PlatformEffector2D>().useOneWay)
        {
            currentPlatform.isTrigger = true;
            lastPlatform = currentPlatform;
            grounded = false;
        }
    }

    public override void die(float direction)
    {
        a.Play("BalthazarDead");
        dead = true;
        GameObject.Find("HelpText").GetComponent<Text>().enabled = false;
        if (hanging)
        {
            hangedOnObject.fallOff();
        }
        if (holdingBall)
        {
            GameObject.Find("ToyBall").GetComponent<ToyBall>().balthazarReleasesBall();
        }
        // Colliders stay off until respawnBalthazar re-enables them.
        GetComponent<BoxCollider2D>().enabled = false;
        GameObject.Find("PeeCollider").GetComponent<BoxCollider2D>().enabled = false;
        this.applyEffect(new BalthazarDiedEffect(this, direction));
    }

    public void cleanBossFight()
    {
        // A boss beaten in a loaded save is gone from the scene, with no fight to reset.
        CatBoss cb = GameObject.Find("LinuxTheFatCat")?.GetComponent<CatBoss>();
        // Unity defers Destroy to the end of the frame, so the loop over BossCats children is not
        // disturbed by the removals.
        if (cb != null && cb.fightInitialized)
        {
            GameObject.Find("LifeHeart1").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Enemies/CatBoss/catboss_life");
            GameObject.Find("LifeHeart2").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Enemies/CatBoss/catboss_life");
            GameObject.Find("LifeHeart3").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Enemies/CatBoss/catboss_life");
            UnityEngine.Object.Destroy(GameObject.Find("ToyBall"));
            foreach (Transform child in GameObject.Find("BossCats").transform) //destroy all boss cats
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }
            
            cb.health = cb.originalHealth;
            cb.transform.position = cb.originalPosition;     
        }
            
    }

    public void Jump(bool useParticles)
    {
        // Blocked during the delay after landing; jumpMidAir is still cleared below when this
        // blocks the jump.
        if (delayCounter <= 0f)
        {
            audioSource.clip = JumpSound;
            audioSource.Play();
            a.SetBool("Jumping", true);
            // Clearing grounded also skips the grace window, because CheckForGround counts it down
            // only while grounded is true and does not re-ground a rising dog.
            grounded = false;

            // A mid-air jump replaces the current vertical speed, so a falling dog rises as it
            // would from rest; a ground jump adds to the current speed.
            if (jumpMidAir)
            {
                r.velocity = new Vector2(r.velocity.x, jumpForce);
            }
            else
            {
                r.velocity = new Vector2(r.velocity.x, r.velocity.y + jumpForce);
            }
            if (useParticles)
            {
                enableJumpingParticleSystem();
            }
        }
        jumpMidAir = false;
    }

    private void enableJumpingParticleSystem()
    {
        GameObject.Find("JumpParticles").GetComponent<ParticleSystem>().Play();
    }

    public void respawnBalthazar()
    {
        dead = false;
        // Falls back to the level start when no checkpoint has been reached.
        if (gl.lastCheckPoint == null)
        {
            transform.position = gl.respawnlocation;
        }
        else
        {
            transform.position = gl.lastCheckPoint.transform.position;
        }       
        
        smarts = 10;
        a.SetBool("Jumping", false);
        // Snaps the camera at z -10, the plane FollowPlayerCamera keeps, so the view does not ease
        // across the level.
        GameObject.Find("MainCamera").transform.position = transform.position + new Vector3(0, 0, -10);
        GetComponent<BoxCollider2D>().enabled = true;
        GameObject.Find("PeeCollider").GetComponent<BoxCollider2D>().enabled = true;
        GameObject.Find("MainCamera").GetComponent<FollowPlayerCamera>().enabled = true;
        a.Play("Idle");
    }

    public void FallOffScreen()
    {
        // Below y 0 counts as off screen, and the dead flag stops this from firing again. This
        // path skips die, so the colliders stay enabled and a hang or held ball is not released.
        if (transform.position.y < 0f && !dead)
        {
            this.applyEffect(new BalthazarDiedEffect(this, UnityEngine.Random.Range(-1f,1f)));
            audioSource.clip = DeathSound;
            audioSource.Play();
            dead = true;
        }
    }

    public void OnTriggerStay2D(Collider2D collision)
    {

    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        // Makes a one-way Ground platform solid again once the dog leaves it after FallOff turned
        // it into a trigger.
        if (collision.gameObject.layer == LayerMask.NameToLayer("Ground") && collision.usedByEffector)
        {
            collision.isTrigger = false;
        }

    }

    public void OnTriggerEnter2D(Collider2D collision)
    {

    }

    public void OnCollisionStay2D(Collision2D collision)
    {

    }

    public void OnCollisionExit2D(Collision2D collision)
    {

    }

    public void OnCollisionEnter2D(Collision2D collision)
    {

    }
}
