/*
 * Colors a flag in its holder's team colors and feeds its movement into the animator. Taking it
 * fires the attach trigger and applies the team's color and emission; detaching fires the detach
 * trigger and applies releasedColor and releasedEmission, as does Restart. Update passes the
 * distance moved since the last frame, times 100, to the Speed parameter.
 */
using UnityEngine;
using System.Collections.Generic;

public class Flag : Head
{
    [Header("Flag Properties")]
    public Animator anim;
    public List<Color> flagColors;
    public List<Color> flagEmissions;
    public Renderer flagRenderer;
    public Renderer handleRenderer;

    public Color releasedColor = Color.white;
    public Color releasedEmission = Color.white;

    private int attach = Animator.StringToHash("Attach");
    private int detach = Animator.StringToHash("Detach");
    private int speed = Animator.StringToHash("Speed");

    private Vector3 previousPos;

    public override void Start()
    {
        base.Start();

        DisableEvilMode();

        previousPos = transform.position;
    }

    public void Update()
    {
        // Per-frame distance, so it depends on frame rate: a move of 0.02 units in one frame gives
        // 2.
        float velocityMagnitude = ((previousPos - transform.position).magnitude) * 100;
        anim.SetFloat(speed, velocityMagnitude);

        previousPos = transform.position;
    }

    public override void Restart()
    {
        ResetState();
        base.Restart();
    }

    protected override void Detach()
    {
        if (!HasOwner()) return;

        PlayDetachAnim();

        base.Detach();

        SetFlagColor(releasedColor, releasedEmission);
    }

    internal override void AssignPlayerToHead(PlayerController newOwner)
    {
        base.AssignPlayerToHead(newOwner);

        PlayAttachAnim();

        Color flagColor = GetFlagColor(newOwner.teamColor);
        Color flagEmission = GetFlagEmission(newOwner.teamColor);

        SetFlagColor(flagColor, flagEmission);
    }

    internal Color GetFlagColor(TeamColor teamColor)
    {
        // flagColors and flagEmissions are indexed by the enum's integer value, so each needs an
        // entry for every team color used.
        return flagColors[(int)teamColor];
    }

    internal Color GetFlagEmission(TeamColor teamColor)
    {
        return flagEmissions[(int)teamColor];
    }

    private void PlayAttachAnim()
    {
        anim.SetTrigger(attach);
    }

    private void PlayDetachAnim()
    {
        anim.SetTrigger(detach);
    }

    protected override void RestartAnimation()
    {
        anim.ResetTrigger(attach);
        anim.ResetTrigger(detach);

        anim.Rebind();
        anim.enabled = true;
        anim.Play("Idle", 0, 0f);
    }

    private void ResetState()
    {
        SetFlagColor(releasedColor, releasedEmission);
    }

    private void SetFlagColor(Color color, Color emission)
    {
        // Index 1 of the handle and index 0 of the flag are the materials that take the team
        // color.
        Material material = handleRenderer.materials[1];
        material.SetColor("_Color", color);
        material.SetColor("_EmissionColor", emission);

        material = flagRenderer.materials[0];
        material.SetColor("_Color", color);
        material.SetColor("_EmissionColor", emission);
    }
}
