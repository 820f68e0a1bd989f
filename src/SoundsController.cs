/*
 * Central sound player. Start stores it in GameModel.SoundsController, through which other code
 * reaches it, and each public method forwards to a SoundsGroup that plays a random clip. Sword
 * slashes are throttled by a timer. Enemy attack sounds are scheduled with name-based Invoke
 * delays of 0.5 or 0.9 s.
 */
using UnityEngine;

public class SoundsController : MonoBehaviour
{
    [SerializeField]
    private SoundsGroup _swordSlashGroup;

    [SerializeField]
    private SoundsGroup _zombieSplatGroup;

    [SerializeField]
    private SoundsGroup _kittens;

    [SerializeField]
    private SoundsGroup _fenceDamage;

    [SerializeField]
    private SoundsGroup _zombieAttack;

    [SerializeField]
    private AudioSource _buttonAudio;

    [SerializeField]
    private SoundsGroup _enemySwords;

    [SerializeField]
    private SoundsGroup _enemyGrunts;

    [SerializeField]
    private SoundsGroup _enemyPunches;

    [SerializeField]
    private SoundsGroup _metalClangs;

    [SerializeField]
    private SoundsGroup _explosions;

    [SerializeField]
    private SoundsGroup _electricExplosion;

    [SerializeField]
    private SoundsGroup _electricHit;

    [SerializeField]
    private SoundsGroup _tennisBallHits;

    [SerializeField]
    private SoundsGroup _tennisBallBounce;

    [SerializeField]
    private SoundsGroup _wonPoint;

    [SerializeField]
    private SoundsGroup _wonRound;

    /// <summary>
    /// Counts seconds since the last accepted slash; Update adds frame time and PlaySwordSlash
    /// resets it.
    /// </summary>
    private float _swordSlashTimer = 0f;

    void Start()
    {
        GameModel.SoundsController = this;
    }

    public void PlayTennisBallHit()
    {
        _tennisBallHits.PlayRandomSound();
    }

    public void PlayTennisBallBounce()
    {
        _tennisBallBounce.PlayRandomSound();
    }

    void Update ()
    {
        _swordSlashTimer += Time.deltaTime;
    }

    public void PlayButtonAudio()
    {
        _buttonAudio.Play();
    }

    public void WonRound()
    {
        _wonRound.PlayRandomSound();
    }

    public void WonPoint()
    {
        _wonPoint.PlayRandomSound();
    }

    public void PlayElectricExplosions()
    {
        _electricExplosion.PlayRandomSound();
    }

    public void PlayElectricHits()
    {
        _electricHit.PlayRandomSound();
    }

    public void PlaySwordSlash()
    {
        // A slash plays only after more than one second has passed, so calls within that second
        // are dropped; the first call after Start waits too, since the timer begins at 0.
        if (_swordSlashTimer > 1f)
        {
            _swordSlashGroup.PlayRandomSound();
            _swordSlashTimer = 0f;
        }
    }

    public void PlaySplat()
    {
        _zombieSplatGroup.PlayRandomSound();
    }

    public void PlayKitten()
    {
        _kittens.PlayRandomSound();
    }

    public void PlayFenceDamage()
    {
        _fenceDamage.PlayRandomSound();
    }

    public void PlayZombieAttack()
    {
        _zombieAttack.PlayRandomSound();
    }

    public void PlayExplosion()
    {
        _explosions.PlayRandomSound();
    }

    public void PlayEnemySwords()
    {
        _enemySwords.PlayRandomSound();
    }

    public void PlayEnemyGrunts()
    {
        _enemyGrunts.PlayRandomSound();
    }

    public void PlayEnemyPunches()
    {
        _enemyPunches.PlayRandomSound();
    }


    public void PlayMetalClangs()
    {
        _metalClangs.PlayRandomSound();
    }


    /// <summary>
    /// Invoke finds methods by name string, so renaming PlaySwordsNGrunts, PlayEnemyPunches,
    /// PlayHitWithArmsNGrunts, PlayMetalClangs or PlayElectricHits stops the delayed sound. Unlike
    /// the other cases, the default plays swords at once through the GameModel reference.
    /// </summary>
    public void PlayAttackSound(EnemyAttackSoundTypes attackSoundType)
    {
        switch (attackSoundType)
        {
            case EnemyAttackSoundTypes.SwordsNGrunts:
                Invoke("PlaySwordsNGrunts", 0.5f);
                break;
            case EnemyAttackSoundTypes.HitWithArms:
                Invoke("PlayEnemyPunches", 0.9f);
                break;
            case EnemyAttackSoundTypes.HitWithArmsNGrunts:
                Invoke("PlayHitWithArmsNGrunts", 0.5f);
                break;
            case EnemyAttackSoundTypes.MetalClangs:
                Invoke("PlayMetalClangs",0.9f);
                break;
            case EnemyAttackSoundTypes.ElectricHit:
                Invoke("PlayElectricHits", 0.5f);
                break;
            default:
                GameModel.SoundsController.PlayEnemySwords();
                break;
        }
    }

    /// <summary>
    /// Swords and grunts come from separate groups, so each draws its own random clip and needs its
    /// own idle source.
    /// </summary>
    private void PlaySwordsNGrunts()
    {
        PlayEnemySwords();
        PlayEnemyGrunts();
    }

    private void PlayHitWithArms()
    {
        PlayEnemyPunches();
    }

    /// <summary>
    /// Plays punches and then grunts, each from its own group.
    /// </summary>
    private void PlayHitWithArmsNGrunts()
    {
        PlayHitWithArms();
        PlayEnemyGrunts();
    }
}
