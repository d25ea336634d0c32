/*
 * A Head whose effect is a smoke wall. Attaching it, or forcing its effect, spawns a smoke prefab
 * under smokeStart_Spot, starts a smoke start sound and a looping smoke sound, and plays the
 * attach animation. Detaching or forcing deactivation destroys the looping sound, stops the latest
 * smoke from looping, and plays the detach animation. Every spawned smoke object is tracked so
 * that Restart can destroy them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tezcatlipoca : Head
{
    public static int attach = Animator.StringToHash("Attach");
    public static int detach = Animator.StringToHash("Detach");    

    [Header("Tezcatlipoca Attributes")]
    public GameObject smokeEffectPrefab;
    public Transform smokeStart_Spot;
    public Animator anim;
    /// <summary>
    /// This holds every smoke wall spawned since the last Restart, including earlier ones that were
    /// only told to stop looping.
    /// </summary>
    List<GameObject> smokeGOS = new List<GameObject>();
    /// <summary>
    /// This points at the looping controller of the most recently spawned smoke wall only.
    /// </summary>
    ParticleLoopController particleLoop;
    AudioSource smokeLoop;

    #region Public Methods

    internal void PlayAttachAnim()
    {
        anim.SetTrigger(attach);
    }

    internal void PlayDetachAnim()
    {
        anim.SetTrigger(detach);
    }

    #endregion

    #region Override Functions

    protected override void RestartAnimation()
    {
        anim.ResetTrigger(attach);
        anim.ResetTrigger(detach);

        anim.Rebind();
        anim.enabled = true;
        anim.Play("Idle", 0, 0f);
    }

    #endregion

    #region MonoBehaviour Functions
    public override void Start()
    {
        base.Start();
        DisableEvilMode();
    }

    public void OnDisable()
    {
        DestroySFX();
    }
    #endregion

    #region Override Functions
    public override void Restart()
    {
        for (int i = 0; i < smokeGOS.Count; i++)
        {
            GameObject smokeParticle = smokeGOS[i];
            // The null check skips smoke objects that were already destroyed elsewhere.
            if (smokeParticle != null)
            {
                Destroy(smokeParticle);
            }
        }

        smokeGOS.Clear();

        DestroySFX();
        base.Restart();
    }

    internal override void ForceActivateEffect()
    {
        StartSmokeWall();
        PlayAttachAnim();
    }

    internal override void ForceDeactivateEffect()
    {
        DestroySFX();
        particleLoop.DisableLooping();
        PlayDetachAnim();
    }

    internal override void AssignPlayerToHead(PlayerController newOwner)
    {
        base.AssignPlayerToHead(newOwner);
        StartSmokeWall();
        PlayAttachAnim();
    }

    protected override void Detach()
    {
        if (HasNoOwner())
        {
            return;
        }

        DestroySFX();
        particleLoop.DisableLooping();
        PlayDetachAnim();
        base.Detach();
    }

    #endregion

    #region Private Methods

    void DestroySFX()
    {
        // smokeLoop is not cleared here. Once its GameObject is destroyed, Unity's null comparison
        // treats it as null, so later calls do nothing.
        if (smokeLoop != null)
        {
            Destroy(smokeLoop.gameObject);
        }
    }

    void StartSmokeWall()
    {
        if (particleLoop != null)
        {
            // The previous smoke wall is told to stop looping rather than being destroyed, so it
            // can fade out; it stays in smokeGOS until Restart.
            particleLoop.DisableLooping();
        }

        GameObject wallSmoke = Instantiate(smokeEffectPrefab);
        // Parenting the smoke to the spot and zeroing its local pose makes it follow that spot.
        wallSmoke.transform.SetParent(smokeStart_Spot);
        wallSmoke.transform.localPosition = Vector3.zero;
        wallSmoke.transform.localRotation = Quaternion.identity;
        smokeGOS.Add(wallSmoke);

        particleLoop = wallSmoke.GetComponent<ParticleLoopController>();

        audioManager.PlaySfx(Assets.fx.tezcatlipocaSmokeStart, transform.position);
        smokeLoop = audioManager.PlaySfx(Assets.fx.tezcatlipocaSmokeLoop, transform.position);
    }

    #endregion

}
