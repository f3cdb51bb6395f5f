/*
 * Controls the in-game ball: motion, contact handling, combo effects, coin pickup, and the death,
 * goal, continue and reset flows. It writes to GameManager's shared state: combo, coin count,
 * score stop, lava stop and touch permission. PreInit must run before Init, because Init empties
 * the pools that PreInit creates. Contacts are sorted by tag: Enemy and Volcano kill the ball,
 * Block spawns a hit effect, Coin collects, Goal clears a stage or advances endless mode, and
 * Eater notifies its parent. CheckDead reports when the death effects for the recorded cause have
 * finished, and Continue revives the ball with a short scale-in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using YCLib.Sdb;
using YCLib.Patterns;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public float power;
    public float smoothSpeed = 0.3f;
    public float feverTime = 3f;
    public float feverSpeed = 1f;


    public ParticleSystem deathParticle;
    public ParticleSystem[] volcanoParticle;
    public ParticleSystem[] goalParticle;
    public ParticleSystem[] continueParticle;
    public TrailRenderer trail;
    public TrailRenderer feverTrail;

    public Color myColor;
    public PlayerSpriteManager psManager;

    public EffectManager pangParticle;
    public EffectManager breakParticle;
    public EffectManager coinParticle;
    /// <summary>
    /// Floating coin text pool, created in PreInit, emptied by Init and refilled one item at a time
    /// by PushCoinTxt.
    /// </summary>
    public ObjectPool<GetCoinObject> coinTexts;
    public Transform coinTxtIndex;

    public GetCoinObject coinText;

    public Transform feverBoom;

    /// <summary>
    /// Pairs a combo threshold with the particle whose emission turns on once the combo reaches it.
    /// AddCombo expects the list in ascending threshold order.
    /// </summary>
    [Serializable]
    public class ComboEffect
    {
        public int combo;
        public ParticleSystem particle;
    }
    public List<ComboEffect> comboEffects;


    public Rigidbody2D myRigid;
    public Vector2 myVelocity
    {
        get { return myRigid.velocity; }
        set
        { myRigid.velocity = value; }
    }

    private Vector3 currentVelocity;

    private bool isFever;

    private bool isClear;

    public bool isDead;

    /// <summary>
    /// 0 means alive, 1 means killed by an enemy, 2 means fell into the volcano. CheckDead uses it
    /// to choose which effects to wait for.
    /// </summary>
    private int causeOfDeath;

    private float gravityScale;

    private Coroutine _feverRoutine;

    /// <summary>
    /// Emission module of the combo particle that AddCombo enabled last.
    /// </summary>
    private ParticleSystem.EmissionModule emission;
    #region PreInit
    public void PreInit()
    {
        gravityScale = myRigid.gravityScale;
        pangParticle.PreInit("pang", 20, 5);
        breakParticle.PreInit("break", 20, 5);
        coinParticle.PreInit("coin", 15, 5);
        // Coin texts are cloned from the coinText template and parented under coinTxtIndex.
        coinTexts = new ObjectPool<GetCoinObject>(coinText, "coinTxt", coinTxtIndex, 20, 10, false, false);
    }
    #endregion

    #region Function
    private void FixedUpdate()
    {
        if (isFever)
        {
            // During fever the ball is also moved up by feverSpeed units per second on top of
            // physics. Inside FixedUpdate, Time.deltaTime gives the fixed step.
            transform.position += new Vector3(0, feverSpeed * Time.deltaTime);
        }
        if (myRigid.velocity.x < 0)
        {
            // Spins counterclockwise while moving left and clockwise while moving right, 5 degrees
            // around z per physics step.
            transform.Rotate(new Vector3(0, 0, 3), 5f);
        }
        else if (myRigid.velocity.x > 0)
        {
            transform.Rotate(new Vector3(0, 0, -3), 5f);
        }

        // Runs ResetCombo on every physics step while the ball falls, so a combo only survives an
        // unbroken rise.
        if (myRigid.velocity.y < 0f)
        {
            ResetCombo();
        }
    }
    private void OnCollisionEnter2D(Collision2D other)
    {
        // isDead keeps later contacts from replaying the death.
        if (other.gameObject.CompareTag("Enemy") && isDead == false)
        {
            // In test mode enemies are harmless. The return also skips the Block and Coin handling
            // below for this contact.
            if(SdbManager.GetSdbOrNull<CommonSetting>().isTestMode)
            {
                return;
            }
            // The ball hides itself and the death particle is shown at its position. The score and
            // the lava both stop.
            gameObject.SetActive(false);
            deathParticle.transform.position = this.transform.position;
            deathParticle.gameObject.SetActive(true);
            isDead = true;
            causeOfDeath = 1;
            GameManager.instant.camMove.CameraShake(1f, 1f);
            GameManager.instant.scoreStop = true;
            GameManager.instant.camMove.isLavaStop = true;
            Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Death);
        }
        // Unlike enemies, the volcano kills even in test mode.
        if (other.gameObject.CompareTag("Volcano") && isDead == false)
        {
            gameObject.SetActive(false);
            isDead = true;
            causeOfDeath = 2;
            for (int i = 0; i < volcanoParticle.Length; i++)
            {
                // Volcano particles start one unit below the ball.
                volcanoParticle[i].transform.position = this.transform.position - new Vector3(0, 1);
                volcanoParticle[i].gameObject.SetActive(true);
            }
            GameManager.instant.camMove.CameraShake(1f, 1f);
            GameManager.instant.scoreStop = true;
            GameManager.instant.camMove.isLavaStop = true;
            Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Death);
        }
        if (other.gameObject.CompareTag("Block"))
        {
            float size = 0.03f;
            ContactPoint2D contact = other.contacts[0];
            ParticleSystem effect = pangParticle.Pop(contact.point);
            LevelSetting level = SdbManager.GetSdbOrNull<LevelSetting>();
            // The hit effect scales with speed. For example, at speed 10 each axis is 0.03 × 10 =
            // 0.3.
            effect.transform.localScale = new Vector3(size, size, size) * myRigid.velocity.magnitude;
            myRigid.velocity = myRigid.velocity;
            ParticleSystem.MainModule main = effect.main;
            // Colors come from the gradient for the current background, and each particle takes a
            // random color from it.
            main.startColor = new ParticleSystem.MinMaxGradient(
                level.pangParticleColors[CameMove.currentBackgroundIndex]) { mode = ParticleSystemGradientMode.RandomColor };

            Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Hit_Positive);
            // A block named exactly "Bomb" triggers the Bomb component on its parent, so that
            // hierarchy is required.
            if (other.gameObject.name == "Bomb")
            {
                other.transform.parent.GetComponent<Bomb>().BoomReady();

            }
        }
        // Coins are collected on either a collision or a trigger, depending on the collider they
        // use.
        if(other.gameObject.CompareTag("Coin"))
        {
            GettingCoin(other.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        #region Enemy

        // Same enemy death as in OnCollisionEnter2D, for trigger colliders; test mode returns
        // early here too.
        if (other.gameObject.CompareTag("Enemy") && isDead == false)
        {
            if (SdbManager.GetSdbOrNull<CommonSetting>().isTestMode)
            {
                return;
            }
            gameObject.SetActive(false);
            deathParticle.transform.position = transform.position;
            deathParticle.gameObject.SetActive(true);
            isDead = true;
            causeOfDeath = 1;
            GameManager.instant.camMove.CameraShake(1f, 1f);
            GameManager.instant.scoreStop = true;
            GameManager.instant.camMove.isLavaStop = true;
            Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Death);
        }
        #endregion

        #region Coin
        if (other.gameObject.CompareTag("Coin"))
        {
            GettingCoin(other.gameObject);
        }

        if (other.gameObject.CompareTag("Goal"))
        {
            // The velocity reset, upward push and delayed GameClear run on every entry into the
            // goal. The isClear block runs once per life, so the lava stop, touch lock and goal
            // sound happen only on the first entry.
            if (GameManager.instant.gameMode == GAME_MODE.STAGE)
            {
                myRigid.velocity = Vector2.zero;
                myRigid.AddForce(new Vector2(0, 7500f));
                goalParticle[2].Play();
                // Invoked by method name after one second, so GameClear must keep this exact name.
                Invoke("GameClear", 1f);
                GameManager.instant.inGameUI.stageUI.ScoreAnim();
                goalParticle[2].transform.position = other.transform.position + new Vector3(0, 1.5f);
                if (!isClear)
                {
                    GameManager.instant.camMove.isLavaStop = true;
                    GameManager.instant.controlManager.isPossibleTouch = false;
                    isClear = true;
                    Singleton<SoundManager>.Instance.PlayEffect(EffectSound.GoalLine);
                }
            }
            else if (GameManager.instant.gameMode == GAME_MODE.ENDLESS)
            {
                // In endless mode, every goal touch advances the level and replays both goal
                // particles at the goal's position.
                GameManager.instant.NextLevel();
                goalParticle[0].transform.position = other.transform.position;
                goalParticle[1].transform.position = other.transform.position;
                goalParticle[0].Play();
                goalParticle[1].Play();
                Singleton<SoundManager>.Instance.PlayEffect(EffectSound.GoalLine);
            }

        }
        #endregion

        #region Eater
        if (other.gameObject.CompareTag("Eater"))
        {
            // The Eater component sits on the parent of the touched collider.
            other.transform.parent.GetComponent<Eater>().Eating();
        }
        #endregion
    }

    private void GameClear()
    {
        GameManager.instant.inGameUI.GameClear();
        // Physics stays off until SettingStart turns it back on.
        myRigid.simulated = false;
    }

    /// <summary>
    /// Starts play after Init. It restores the trail, resumes the lava, zeroes the velocity, turns
    /// physics on and hides the tutorial.
    /// </summary>
    public void SettingStart()
    {
        GameManager.instant.player.trail.time = 0.6f;
        GameManager.instant.camMove.isLavaStop = false;
        myRigid.velocity = Vector3.zero;
        myRigid.simulated = true;
        GameManager.instant.tutorialUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fever blast: the boom grows to 10 times its size over 0.3 s, shrinks back over 0.3 s and is
    /// then hidden, about 0.6 s in all.
    /// </summary>
    public void SetBoom()
    {
        feverBoom.gameObject.SetActive(true);
        feverBoom.localScale = new Vector3(1, 1, 1);
        feverBoom.DOScale(new Vector3(10, 10, 1), 0.3f).OnComplete(delegate
        {
            feverBoom.DOScale(new Vector3(1, 1, 1), 0.3f).OnComplete(delegate
            {
                feverBoom.gameObject.SetActive(false);
            });
        });
    }

    public void AddCombo()
    {
        // Pre-increments the shared combo, so the label shows the new value.
        GameManager.instant.inGameUI.comboTxt.text = (++GameManager.instant.combo).ToString();
        // Walks the thresholds from highest to lowest and stops at the first effect that is
        // already on, or at the first threshold the combo has reached. Example with thresholds 5,
        // 10 and 20: at combo 10 the 10 effect is enabled. At combo 11 the loop meets the enabled
        // 10 effect and changes nothing.
        for (int i = comboEffects.Count - 1; i >= 0; i--)
        {
            if (comboEffects[i].particle.emission.enabled)
            {
                break;
            }
            else if (comboEffects[i].combo <= GameManager.instant.combo)
            {
                for (int k = 0; k < comboEffects.Count; k++)
                {
                    // EmissionModule is a struct that writes through to its particle system, so
                    // setting enabled on a local copy still takes effect.
                    var emission = comboEffects[k].particle.emission;
                    emission.enabled = false;
                }
                this.emission = comboEffects[i].particle.emission;
                emission.enabled = true;
                break;
            }
        }
    }

    /// <summary>
    /// Zeroes the shared combo, updates the label and switches off every combo particle.
    /// </summary>
    public void ResetCombo()
    {
        GameManager.instant.combo = 0;
        GameManager.instant.inGameUI.comboTxt.text = GameManager.instant.combo.ToString();
        for (int i = 0; i < comboEffects.Count; i++)
        {
            var emission = comboEffects[i].particle.emission;
            emission.enabled = false;
        }
    }

    /// <summary>
    /// Resets the ball for a new run or a continue. It returns pooled coin texts and hit effects,
    /// places the ball upright at the origin with physics off, reactivates it and clears the death
    /// and clear flags.
    /// </summary>
    public void Init()
    {
        coinTexts.PushAll(false);
        // A trail time of 0 erases the old trail; SettingStart sets it back to 0.6 s.
        trail.time = 0;
        this.transform.rotation = Quaternion.identity;
        this.transform.position = Vector2.zero;
        myRigid.velocity = Vector3.zero;
        myRigid.simulated = false;
        pangParticle.PushAll();
        breakParticle.PushAll();
        this.gameObject.SetActive(true);
        deathParticle.gameObject.SetActive(false);
        isDead = false;
        isClear = false;
        // With causeOfDeath back to 0 and isDead false, CheckDead returns false.
        causeOfDeath = 0;
    }

    private void GettingCoin(GameObject other)
    {
        // Spawns a coin particle and a floating text 0.3 units above the coin, hides the coin and
        // counts it on GameManager.
        ParticleSystem particle = coinParticle.Pop(other.transform.position);
        GetCoinObject particleText = coinTexts.Pop(true);
        other.SetActive(false);
        GameManager.instant.gettingCoin++;
        particleText.transform.position = other.transform.position + new Vector3(0, 0.3f);
        particleText.Init();
        Singleton<SoundManager>.Instance.PlayEffect(EffectSound.Get_Gems);
    }

    /// <summary>
    /// Returns true only after the death effects have ended. For an enemy death, that is when the
    /// death particle object is no longer active in the hierarchy. For a volcano death, it is when
    /// no volcano particle object is active. Otherwise it returns false.
    /// </summary>
    public bool CheckDead()
    {
        if (isDead)
        {
            if (causeOfDeath == 1)
            {
                if (!deathParticle.gameObject.activeInHierarchy)
                {
                    return true;
                }
            }
            else if (causeOfDeath == 2)
            {
                for (int i = 0; i < volcanoParticle.Length; i++)
                {
                    if (volcanoParticle[i].gameObject.activeInHierarchy)
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Revives the ball through Init at scale 0 with touch locked. It places the continue particles
    /// at the camera's position with z set to 0, and Continue2 follows 0.3 s later.
    /// </summary>
    public void Continue()
    {
        Vector3 camPos = GameManager.instant.cam.position;
        camPos.z = 0; 
        causeOfDeath = 0;
        Init();
        this.transform.localScale = Vector3.zero;
        GameManager.instant.controlManager.isPossibleTouch = false;
        continueParticle[0].transform.parent.position = camPos;
        continueParticle[0].gameObject.SetActive(true);
        continueParticle[1].gameObject.SetActive(true);
        Invoke("Continue2", 0.3f);
    }
    public void Continue2()
    {
        // Grows the ball from 0 to 0.38 over 0.3 s. Touch is given back only when the tween
        // completes.
        transform.DOScale(new Vector3(0.38f, 0.38f, 0.38f), 0.3f).OnComplete(delegate
        {
            GameManager.instant.controlManager.isPossibleTouch = true;
        });
    }
    #endregion

    /// <summary>
    /// Returns a finished coin text to the pool.
    /// </summary>
    public void PushCoinTxt(GetCoinObject obj)
    {
        coinTexts.Push(obj, false, true);
    }
}
