/*
 * Drives the player character on each physics step. It reads the digital axes, moves a Rigidbody2D
 * at a fixed speed, derives a pose state from ground and water overlap tests, positions the gun
 * and fires bullets automatically on a per-weapon interval. The State property is the hub: setting
 * it swaps the top sprite, plays sounds, and on Dying starts a knockback, a timed respawn above
 * the camera and a temporary shield. Start leaves the body kinematic until StartGame makes it
 * dynamic. Other scripts reach the hero through the static Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DigitalControls;

public class Hero : MonoBehaviour
{
    /// <summary>
    /// Current weapon. It is changed through the BulletType property, which ignores values above S
    /// and resets the weapon to M on death.
    /// </summary>
    [SerializeField]
    BulletType bulletType = BulletType.M;
    [SerializeField]
    Transform groundCheckPosition;
    [SerializeField]
    Transform groundDownCheckPosition;
    [SerializeField]
    LayerMask groundLayerMask;
    [SerializeField]
    LayerMask waterLayerMask;

    /// <summary>
    /// Indexed by the integer value of HeroState. States at or past its length keep the previous
    /// sprite.
    /// </summary>
    [SerializeField]
    Sprite[] topSprites;
    [SerializeField]
    SpriteRenderer topSpriteRenderer;
    [SerializeField]
    SpriteRenderer bottomSpriteRenderer;
    [SerializeField]
    Transform gunTransform;
    [SerializeField]
    GameObject gunEffect;
    /// <summary>
    /// Once this enemy reports IsDeath, input is overridden so the hero walks right without aiming.
    /// </summary>
    [SerializeField]
    Enemy _boss;
    /// <summary>
    /// While its GameObject is active, the State setter refuses Dying. Its HideShield callback is
    /// wired in Start.
    /// </summary>
    [SerializeField]
    Shield _shield;

    Rigidbody2D _rigid2D;
    Animator bottomAnim;
    HeroState _state;
    /// <summary>
    /// Seconds since the last automatic shot, compared against HeroCogfig.TimeAutoShot for the
    /// current weapon.
    /// </summary>
    float timeAutoShot;

    /// <summary>
    /// Cached once per FixedUpdate so that ChangeState, UpdateGunPosition and the bullet code all
    /// see the same reading.
    /// </summary>
    public bool _isGround;
    bool _isWater;

    /// <summary>
    /// Set in Start; Instance returns whichever Hero started last.
    /// </summary>
    static Hero _hero;

    // Use this for initialization
    void Start ()
    {
        _hero = this;
        _rigid2D = GetComponent<Rigidbody2D>();
        bottomAnim = bottomSpriteRenderer.GetComponent<Animator>();
        // The shield calls back into HideShield, which kills the hero if it is still overlapping
        // an enemy.
        _shield.HideShield = HideShield;
        // Kinematic keeps gravity off until StartGame switches the body to Dynamic, so the hero
        // hangs in place before play begins.
        _rigid2D.bodyType = RigidbodyType2D.Kinematic;
        // Reborn suppresses horizontal movement and auto-fire until the hero first touches ground
        // or water.
        State = HeroState.Reborn;
        topSpriteRenderer.sprite = topSprites[5];
        // The legs stay hidden until ChangeState shows them on ground or water.
        bottomSpriteRenderer.enabled = false;
    }

    public void StartGame()
    {
        _rigid2D.bodyType = RigidbodyType2D.Dynamic;
        // Starting play consumes one life from the HUD, as each respawn in Reborn does.
        GameHUD.Instance.HeroHeath--;
    }

    void FixedUpdate ()
    {
        // While dying, physics carries the knockback from StartDie, and all input and firing are
        // ignored.
        if (State == HeroState.Dying)
        {
            return;
        }
        _isGround = IsGround;
        _isWater = IsWater;
        if(State == HeroState.Reborn)
        {
            // Reborn ends on the first step that finds ground or water under the falling hero.
            if(_isGround || IsWater)
            {
                State = HeroState.Idle;
            }
        }
        // Falling more than one unit below the visible screen bottom sets Dying, which the setter
        // ignores while the shield is up.
        CheckDie();
        float x = DigitalInput.GetAxis("Horizontal");
        float y = DigitalInput.GetAxis("Vertical");
        // A respawning hero drops straight down; vertical input still chooses the pose.
        if(State == HeroState.Reborn)
        {
            x = 0;
        }
        if(_boss.IsDeath)
        {
            x = 1;
            y = 0;
        }
        Move(x,y);
        UpdateGunPosition(x,y);
        // Holding the Jump button calls Jump on every step. Jump itself only acts on the ground,
        // or when lying on a platform that can be dropped through.
        if (Input.GetButton("Jump"))
        {
            Jump();
        }

        // Inside FixedUpdate, Time.deltaTime is the fixed step. Example: for a weapon whose
        // interval is 0.3, a shot fires on the first step after more than 0.3 seconds have
        // accumulated, and then the counter restarts from zero.
        timeAutoShot += Time.deltaTime;
        if (timeAutoShot > HeroCogfig.TimeAutoShot(bulletType) && State != HeroState.Reborn)
        {
            BeginBullet(x, y);
            timeAutoShot = 0;
        }
    }

    void CheckDie()
    {
        Vector3 pos = Camera.main.transform.position;
        if(this.transform.position.y < pos.y - Common.ScreenSize.y - 1)
        {
            State = HeroState.Dying;
        }
    }

    /// <summary>
    /// Touch-button callback. Unlike the keyboard path, it checks for Dying before jumping.
    /// </summary>
    public void DigitButtonClick(string name, DigitButtonEvent evt)
    {
        if (name == "Jump" && State != HeroState.Dying)
        {
            Jump();
        }
    }

    public void Move(float x, float y)
    {
        Vector3 pos = transform.position;
        // Nudges the hero 0.1 units right per call while it is left of the camera's left edge, so
        // a scrolling camera pushes the hero along instead of leaving it behind.
        if(pos.x < Camera.main.transform.position.x - Common.ScreenSize.x)
        {
            pos.x += 0.1f;
            transform.position = pos;
        }

        Vector2 velocity = _rigid2D.velocity;
        // Horizontal speed is all or nothing: any positive or negative axis value gives plus or
        // minus HeroCogfig.SpeedPower. Facing is mirrored through localScale.x, which the aiming
        // code later reads as 1 or -1.
        if (x > 0)
        {
            velocity.x = HeroCogfig.SpeedPower;
            transform.localScale = new Vector3(1, 1, 1);
        }
        else if (x < 0)
        {
            velocity.x = -HeroCogfig.SpeedPower;
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            velocity.x = 0;
        }
        // Vertical velocity is kept, so gravity and jumps are untouched by walking.
        _rigid2D.velocity = velocity;
        ChangeState(x, y);
    }

    /// <summary>
    /// Chooses the pose from the cached surface flags. Water takes precedence over ground, and
    /// neither flag set means airborne.
    /// </summary>
    void ChangeState(float x, float y)
    {
        if (_isWater)
        {
            bottomSpriteRenderer.enabled = true;
            topSpriteRenderer.transform.localRotation = Quaternion.Euler(0, 0, 0);
            if (y <= 0)
            {
                State = HeroState.Idle;
            }
            else if (y > 0)
            {
                State = x == 0 ? HeroState.LookUp : HeroState.LookUpCross;
            }
            // Pressing only down in water hides the top half. IsDive reports this, and it stops
            // BeginBullet from firing.
            if (y < 0 && x == 0)
            {
                topSpriteRenderer.enabled = false;
            }
            else
            {
                topSpriteRenderer.enabled = true;
            }
            // Bottom animator state 3 is used for every water pose.
            bottomAnim.SetInteger("state", 3);
        }
        else if (_isGround)
        {
            bottomSpriteRenderer.enabled = true;
            topSpriteRenderer.enabled = true;
            topSpriteRenderer.transform.localRotation = Quaternion.Euler(0, 0, 0);
            if (y == 0)
            {
                State = HeroState.Idle;
            }
            else if (y > 0)
            {
                State = x == 0 ? HeroState.LookUp : HeroState.LookUpCross;
            }
            else if (y < 0)
            {
                State = x == 0 ? HeroState.Lie : HeroState.LookDownCross;
            }
            // Legs animator state: 0 when standing still, 1 when moving horizontally, and 2 when
            // down is held with no horizontal input.
            int state = x != 0 ? 1 : 0;
            if (x == 0 && y < 0)
            {
                state = 2;
            }
            bottomAnim.SetInteger("state", state);
        }
        else
        {
            bottomSpriteRenderer.enabled = false;
            // In the air the top sprite turns another -20 degrees on each physics step, giving a
            // continuous spin until a landing resets its rotation.
            topSpriteRenderer.transform.Rotate(new Vector3(0, 0, -20));
        }
    }

    public void Jump()
    {
        // Lying with floor below lets the hero drop through by disabling its collider for 0.2
        // seconds instead of jumping.
        if(State == HeroState.Lie && CanMoveDown)
        {
            State = HeroState.Jump;
            StartCoroutine(MoveDown(0.2f));
        }
        else if (_isGround)
        {
            // Sets, rather than adds, vertical velocity to HeroCogfig.JumpPower, keeping the
            // current horizontal speed.
            Vector2 jumpPower = _rigid2D.velocity;
            jumpPower.y = HeroCogfig.JumpPower;
            _rigid2D.velocity = jumpPower;
            State = HeroState.Jump;
        }
    }

    /// <summary>
    /// Sets vertical velocity to 4 without any ground check and marks the state as Jump.
    /// </summary>
    public void JumpFinish()
    {
        Vector2 jumpPower = _rigid2D.velocity;
        jumpPower.y = 4;
        _rigid2D.velocity = jumpPower;
        State = HeroState.Jump;
    }

    public void Fire()
    {
    }

    IEnumerator MoveDown(float time)
    {
        // With the collider off the hero falls through the platform. Re-enabling it after the
        // delay lets the hero land on the next surface.
        Collider2D collider = this.GetComponent<Collider2D>();
        collider.enabled = false;
        yield return new WaitForSeconds(time);
        collider.enabled = true;
    }

    void UpdateGunPosition(float x, float y)
    {
        // The gun offset follows the pose table only on a surface. In the air, bullets spawn from
        // the hero's own position instead.
        if(_isGround || _isWater)
        {
            gunTransform.localPosition = HeroCogfig.GunPos(State);
        }
        else
        {
            gunTransform.localPosition = new Vector2(0, 0);
        }
    }

    void BeginBullet(float x, float y)
    {
        // No shots are fired while the top half is hidden (diving in water, or dying) or outside
        // the Playing game state.
        if(!topSpriteRenderer.enabled)
        {
            return;
        }
        if (GamePlayControl.GameState != GameState.Playing)
        {
            return;
        }
        // Base velocity of 5 units along x, handed to Common.RotateDegrees together with the
        // chosen angle.
        Vector2 speed = new Vector2(5, 0);
        // Angles are in degrees: 0 when facing right and 180 when facing left, read from the
        // mirror in localScale.x.
        float playerAngle = transform.localScale.x == 1 ? 0 : 180;
        // In the air, the input direction chooses the angle directly. Later tests override earlier
        // ones, and neutral input falls back to facing. Example: x = -1, y = 1 gives 145.
        if (!_isGround && !_isWater)
        {
            if (x == 0 && y > 0)
            {
                playerAngle = 90;
            }
            if(x > 0 && y > 0)
            {
                playerAngle = 35;
            }
            if(x < 0 && y > 0)
            {
                playerAngle = 145;
            }
            if(y == 0)
            {
                playerAngle = transform.localScale.x == 1 ? 0 : 180;
            }
            if(x > 0 && y < 0)
            {
                playerAngle = -35;
            }
            if(x < 0 && y < 0)
            {
                playerAngle = -145;
            }
            if(x == 0 && y < 0)
            {
                playerAngle = -90;
            }
        }
        else if (State == HeroState.LookUp)
        {
            playerAngle = 90;
        }
        else if (State == HeroState.LookUpCross)
        {
            playerAngle = transform.localScale.x == 1 ? 35 : 145;
        }
        else if(State  == HeroState.Idle || State == HeroState.Lie)
        {
            playerAngle = transform.localScale.x == 1 ? 0 : 180;
        }
        else if (State == HeroState.LookDownCross)
        {
            playerAngle = transform.localScale.x == 1 ? -35 : -145;
        }
        // N and M both fire the same single N bullet with the same sound.
        if (bulletType == BulletType.N)
        {
            SoundControl.PlayEffect("GunN");
            GameObject bullet = HeroCogfig.GetBullet(BulletType.N);
            BeginBullet(0, bullet, Common.RotateDegrees(speed, playerAngle), playerAngle);
        }

        if(bulletType == BulletType.M)
        {
            SoundControl.PlayEffect("GunN");
            GameObject bullet = HeroCogfig.GetBullet(BulletType.N);
            BeginBullet(0, bullet, Common.RotateDegrees(speed, playerAngle), playerAngle);
        }

        if (bulletType == BulletType.S)
        {
            // Fires five clones of the N bullet, with velocities fanned at 0, ±8 and ±16 degrees
            // around the aim. Every clone is still rotated to the central angle, so only its
            // velocity differs.
            SoundControl.PlayEffect("GunS");
            GameObject bullet = HeroCogfig.GetBullet(BulletType.N);
            BeginBullet(0, bullet, Common.RotateDegrees(speed, playerAngle), playerAngle);
            BeginBullet(0, bullet, Common.RotateDegrees(speed, playerAngle - 8), playerAngle);
            BeginBullet(0, bullet, Common.RotateDegrees(speed, playerAngle + 8), playerAngle);
            BeginBullet(0, bullet, Common.RotateDegrees(speed, playerAngle - 16), playerAngle);
            BeginBullet(0, bullet, Common.RotateDegrees(speed, playerAngle + 16), playerAngle);
        }

        if(bulletType == BulletType.L)
        {
            SoundControl.PlayEffect("GunL");
            GameObject bullet = HeroCogfig.GetBullet(BulletType.L);
            BeginBullet(0, bullet, Common.RotateDegrees(speed, playerAngle), playerAngle);
        }

        if(bulletType == BulletType.F)
        {
            SoundControl.PlayEffect("GunF");
            GameObject bullet = HeroCogfig.GetBullet(BulletType.F);
            BeginBullet(0, bullet, Common.RotateDegrees(speed, playerAngle), playerAngle);
        }
    }

    /// <summary>
    /// Spawns one bullet clone and, when on a surface, flashes the muzzle effect.
    /// </summary>
    void BeginBullet(float delay, GameObject bulletClone,Vector2 speed, float angle = 0)
    {
        // The muzzle effect maps the leftward angles: 145 becomes 45, -145 becomes -45 and 180
        // becomes 0. Other angles pass through unchanged.
        float effectAngle = angle;
        if(angle == 145)
        {
            effectAngle = 45;
        }
        if(angle == -145)
        {
            effectAngle = -45;
        }
        if(angle == 180)
        {
            effectAngle = 0;
        }
        // The flash shows only while the legs are visible, that is on ground or water, and
        // HideGunEffect hides it again 0.1 seconds later.
        if (bottomSpriteRenderer.enabled)
        {
            gunEffect.SetActive(true);
            gunEffect.transform.localRotation = Quaternion.Euler(new Vector3(1, 1, effectAngle));
            StartCoroutine(HideGunEffect(0.1f));
        }
        else
        {
            gunEffect.SetActive(false);
        }
        GameObject clone = Instantiate(bulletClone);
        Vector3 pos = gunTransform.position;
        // Airborne shots start from the hero's centre instead of the gun point.
        if(!_isGround && !_isWater)
        {
            pos = this.transform.position;
        }
        pos.z = Config.BULLET_Z_ORDER;
        clone.transform.position = pos;
        HeroBullet bullet = clone.GetComponent<HeroBullet>();
        clone.transform.localRotation = Quaternion.Euler(new Vector3(1, 1, angle));
        // Clones without a HeroBullet are placed but never launched. L bullets are parented to the
        // gun so they move with the hero.
        if (bullet)
        {
            if (bullet.Type == BulletType.L)
            {
                clone.transform.parent = gunTransform;
            }
            bullet.StartFly(speed);
        }
    }

    IEnumerator HideGunEffect(float delay)
    {
        yield return new WaitForSeconds(delay);
        gunEffect.SetActive(false);
    }

    /// <summary>
    /// Shows the legs death animation and throws the hero up and away from its facing direction;
    /// facing right gives velocity (-2, 6). The respawn follows after 3 seconds.
    /// </summary>
    void StartDie()
    {
        bottomSpriteRenderer.enabled = true;
        topSpriteRenderer.enabled = false;
        bottomAnim.SetTrigger("die");
        _rigid2D.velocity = new Vector2(transform.localScale.x == 1 ? -2 : 2, 6);
        StartCoroutine(Reborn(3));
    }

    /// <summary>
    /// Respawns immediately, without the death sequence.
    /// </summary>
    public void HeroReborn()
    {
        StartCoroutine(Reborn(0));
    }

    /// <summary>
    /// Places the hero 2 units above the top of the screen at the column found by PositionReborn,
    /// facing right. It raises the shield so Dying is refused during the fall in. Each call takes
    /// one life from the HUD.
    /// </summary>
    IEnumerator Reborn(float delay)
    {
        yield return new WaitForSeconds(delay);
        float xPos = PositionReborn();
        Vector3 pos = transform.position;
        pos.x = xPos;
        pos.y = Camera.main.transform.position.y + Common.ScreenSize.y + 2;
        transform.position = pos;
        transform.localScale = new Vector3(1, 1, 1);
        topSpriteRenderer.enabled = true;
        bottomAnim.SetTrigger("reborn");
        State = HeroState.Reborn;
        _shield.gameObject.SetActive(true);
        _shield.Enable();
        GameHUD.Instance.HeroHeath--;
    }

    /// <summary>
    /// Runs when the shield drops. If the hero's pivot is inside an Enemy-layer collider, the hero
    /// dies at once.
    /// </summary>
    void HideShield()
    {
        LayerMask mask = LayerMask.GetMask("Enemy");
        if (Physics2D.OverlapPoint(transform.position,mask))
        {
            State = HeroState.Dying;
        }
    }

    public void ForceHideShield()
    {
        _shield.gameObject.SetActive(false);
    }

    /// <summary>
    /// Touching Ground while in water snaps the hero onto the GroundJump position, 0.1 units ahead
    /// in the facing direction and keeping its own z, so it climbs out.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.gameObject.tag == "Ground")
        {
            if(IsWater)
            {
                GroundJump ground = coll.gameObject.GetComponent<GroundJump>();
                Vector3 pos = ground.position.position;
                pos.x = transform.position.x + transform.localScale.x * 0.1f;
                pos.z = transform.position.z;
                transform.position = pos;
            }
        }

        // Entering Water reports the hero's position and transform to GamePlayControl.AddSeaEnter.
        if(coll.gameObject.tag == "Water")
        {
            GamePlayControl.AddSeaEnter(transform.position, transform);
        }
    }

    /// <summary>
    /// Probes 20 vertical lines, spaced 0.64 apart between world heights of plus and minus
    /// Common.ScreenSize.y, starting 1.92 inside the left screen edge. It returns the first line
    /// that crosses ground or water. Example: a camera x of 10 and a ScreenSize.x of 6 give a first
    /// probe at 5.92 and a last probe at 18.08. With no hit, it returns the camera centre.
    /// </summary>
    float PositionReborn()
    {
        float x = Camera.main.transform.position.x - Common.ScreenSize.x + 1.92f;
        Vector2 topPos = new Vector2(x, Common.ScreenSize.y);
        Vector2 bottomPos = new Vector2(x, -Common.ScreenSize.y);
        for(int i = 0; i < 20; i++)
        {
            topPos.x = x + i * 0.64f;
            bottomPos.x = x + i * 0.64f;
            if (Physics2D.Linecast(topPos, bottomPos,groundLayerMask))
            {
                return topPos.x;
            }
            if(Physics2D.Linecast(topPos,bottomPos,waterLayerMask))
            {
                return topPos.x;
            }
        }
        return Camera.main.transform.position.x;
    }

    public static Hero Instance
    {
        get
        {
            return _hero;
        }
    }

    /// <summary>
    /// Setting the current value is ignored, so the side effects below run once per transition.
    /// Dying is refused while the shield is active. Entering Dying plays the die sound, drops the
    /// weapon to M and calls StartDie.
    /// </summary>
    public HeroState State
    {
        get
        {
            return _state;
        }
        set
        {
            if(_state == value)
            {
                return;
            }
            if(value == HeroState.Dying && _shield.gameObject.activeSelf)
            {
                return;
            }
            _state = value;
            if(_state == HeroState.Jump)
            {
                SoundControl.PlayEffect("Jump");
            }
            // The state's integer value picks the top sprite; values past the array keep the
            // current sprite.
            int index = (int)_state;
            if(index < topSprites.Length)
            {
                topSpriteRenderer.sprite = topSprites[index];
            }
            if(_state == HeroState.Dying)
            {
                SoundControl.PlayEffect("Die");
                this.BulletType = BulletType.M;
                StartDie();
            }
        }
    }

    /// <summary>
    /// True only when the area from the pivot to groundCheckPosition overlaps the ground layer and
    /// vertical velocity is exactly zero. A hero rising or falling past a platform therefore does
    /// not count as grounded.
    /// </summary>
    bool IsGround
    {
        get
        {
            Vector2 pos = transform.position;
            Vector2 groundPos = groundCheckPosition.position;
            if(Physics2D.OverlapArea(pos,groundPos,groundLayerMask))
            {
                if (_rigid2D.velocity.y == 0)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// The same test as IsGround, run against the water layer with the same check point.
    /// </summary>
    bool IsWater
    {
        get
        {
            Vector2 pos = transform.position;
            Vector2 groundPos = groundCheckPosition.position;
            if (Physics2D.OverlapArea(pos, groundPos, waterLayerMask))
            {
                if (_rigid2D.velocity.y == 0)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// False below world y -2. Otherwise it is true when a line from groundDownCheckPosition to 2
    /// units under the screen bottom hits ground or water, so there is something to land on after
    /// dropping.
    /// </summary>
    bool CanMoveDown
    {
        get
        {
            if(transform.position.y < -2)
            {
                return false;
            }
            Vector2 pos = groundDownCheckPosition.position;
            pos.y = Camera.main.transform.position.y - Common.ScreenSize.y - 2;
            if (Physics2D.Linecast(groundDownCheckPosition.position,pos,groundLayerMask))
            {
                return true;
            }
            if (Physics2D.Linecast(groundDownCheckPosition.position, pos, waterLayerMask))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Values above S are ignored. Accepted values above M add 1000 points and play the power-up
    /// sound. Every accepted value updates the HUD, including the reset to M on death, which earns
    /// nothing.
    /// </summary>
    public BulletType BulletType
    {
        get
        {
            return bulletType;
        }
        set
        {
            if (value <= BulletType.S)
            {
                bulletType = value;
                if(value > BulletType.M)
                {
                    SoundControl.PlayEffect("PowerUp");
                    GameHUD.Instance.Score += 1000;
                }
                GameHUD.Instance.UpdateBulletType(bulletType);
            }
        }
    }

    /// <summary>
    /// True while the top sprite is hidden, which happens when diving in water and during the death
    /// sequence.
    /// </summary>
    public bool IsDive
    {
        get
        {
            return !topSpriteRenderer.enabled;
        }
    }
}
