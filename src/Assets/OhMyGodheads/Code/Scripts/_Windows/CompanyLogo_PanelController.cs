/*
 * Runs the company logo splash: the logo eases in and then out before handing over to the
 * publisher logo panel, a coroutine plays a voice clip after companyVoiceDelay seconds, and any
 * button press skips straight to the handover.
 */
using System.Collections;
using UnityEngine;

public class CompanyLogo_PanelController : MonoBehaviour
{
    public GameObject publisherLogoPanel;
    public EasingController ecCompanyLogo;
    public float companyVoiceDelay;

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    void Start()
    {
        EasingHelpers.ShowComponent(ref ecCompanyLogo, OnZentarenLogoFinished);
        StartCoroutine(DelayedCompanyVoice());
    }

    void Update()
    {
        if (InputUtils.IsAnyButtonDownForAnyPlayer())
        {
            // Stopping coroutines first keeps the delayed voice from playing after a skip.
            StopAllCoroutines();
            GameManager.instance.audioManager.StopUI();
            DisableLogoPanel();
        }
    }

    void OnZentarenLogoFinished()
    {
        EasingHelpers.HideComponent(ref ecCompanyLogo, DisableLogoPanel);
    }

    void DisableLogoPanel()
    {
        publisherLogoPanel.SetActive(true);
        gameObject.SetActive(false);
    }

    IEnumerator DelayedCompanyVoice()
    {
        yield return new WaitForSeconds(companyVoiceDelay);
        GameManager.instance.audioManager.PlayUI(Assets.comment.titutitech);
    }
}
