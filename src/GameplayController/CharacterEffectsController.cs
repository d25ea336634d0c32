/*
 * Holds a character's visual effects: dodge and slide effects built once by AddEffects and toggled
 * on and off, plus external effect objects added through AddEffect and destroyed together. HideVFX
 * and Restart switch off the dodge and slide effects and destroy the external ones. AddEffects
 * must run before any enable, disable or hide call, since those use its instances without a null
 * check.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class CharacterEffectsController : MonoBehaviour
{
    GameObject slideBodyEffect;
    GameObject slideWeaponEffect;
    GameObject dodgeEffect;
    /// <summary>
    /// Effects created elsewhere and handed here so they are destroyed on hide or restart.
    /// </summary>
    List<GameObject> externalEffects = new List<GameObject>();

    internal void AddEffect(GameObject effect)
    {
        externalEffects.Add(effect);
    }

    internal void EnableDodgeVFX()
    {
        dodgeEffect.SetActive(true);
    }

    internal void EnableSlideVFX()
    {
        slideBodyEffect.SetActive(true);
        slideWeaponEffect.SetActive(true);
    }

    internal void DisableDodgeVFX()
    {
        dodgeEffect.SetActive(false);
    }

    internal void DisableExternalEffects()
    {
        for (int i = 0; i < externalEffects.Count; i++)
        {
            // Entries already destroyed elsewhere compare equal to null under Unity's object
            // equality and are skipped.
            if (externalEffects[i] == null)
            {
                continue;
            }

            Destroy(externalEffects[i]);
        }

        // Clearing after the loop drops every reference, including the destroyed ones, so later
        // calls start from an empty list.
        externalEffects.Clear();
    }

    internal void DisableSlideVFX()
    {
        slideBodyEffect.SetActive(false);
        slideWeaponEffect.SetActive(false);
    }

    internal void HideVFX()
    {
        DisableSlideVFX();
        DisableDodgeVFX();
        DisableExternalEffects();
    }

    internal void AddEffects(
                GameObject dodgeEffectPrefab,
                GameObject slideBodyEffectPrefab,
                GameObject slideWeaponEffectPrefab,
                Transform model,
                Transform sword)
    {

        // Instatiate the visual effects and set them as children
        // so they follow the character's transform
        dodgeEffect = Instantiate(dodgeEffectPrefab, model);
        // The prefab root's position and rotation are reused as local offsets from the parent, so
        // the effect keeps that offset as the model moves.
        dodgeEffect.transform.localPosition = dodgeEffectPrefab.transform.position;
        dodgeEffect.transform.localRotation = dodgeEffectPrefab.transform.rotation;

        slideBodyEffect = Instantiate(slideBodyEffectPrefab, model);
        slideBodyEffect.transform.localPosition = slideBodyEffectPrefab.transform.position;
        slideBodyEffect.transform.localRotation = slideBodyEffectPrefab.transform.rotation;

        // Same offset rule for the weapon effect, measured from the sword transform instead of the
        // model.
        slideWeaponEffect = Instantiate(slideWeaponEffectPrefab, sword);
        slideWeaponEffect.transform.localPosition = slideWeaponEffectPrefab.transform.position;
        slideWeaponEffect.transform.localRotation = slideWeaponEffectPrefab.transform.rotation;
    }

    internal void Restart()
    {
        HideVFX();
    }
}
