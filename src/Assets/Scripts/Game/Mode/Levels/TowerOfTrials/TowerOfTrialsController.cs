/*
 * Sets up this level's visuals. Awake subscribes to the match controller's IntroLastPhase event
 * and puts the outside skybox on the main camera. Start picks the banner material from the type of
 * the HeadController it finds, and uses defaultMat when there is no head or its type has no case.
 * When the intro reaches its last phase, the camera switches to the inside skybox and two object
 * lists are toggled. Awake needs SceneController.instance.matchController to be set already and
 * the main camera to carry a Skybox component.
 */
using UnityEngine;

public class TowerOfTrialsController : MonoBehaviour
{

    [Header("Skyboxes")]
    public Material outsideSkyboxTexture;
    public Material insideSkyboxTexture;
    public Transform[] deactivateAfterIntro;
    public Transform[] activateAfterIntro;
    public Renderer bannerRenderer;
    [Header("Banner Materials")]
    public Material agyoMat;
    public Material bastetMat;
    public Material flagMat;
    public Material gaiaMat;
    public Material namazuMat;
    public Material skadiMat;
    public Material tezcatlipocaMat;
    public Material zeusMat;
    public Material defaultMat;

    /// <summary>
    /// Stays null when the scene has no HeadController, and Start then uses defaultMat.
    /// </summary>
    HeadController head;
    Skybox skybox;

    void Awake()
    {
        SceneController.instance.matchController.IntroLastPhase += IntroLastPhase;
        // The Skybox is cached here so that IntroLastPhase can swap its material later without
        // looking it up again.
        skybox = Camera.main.GetComponent<Skybox>();
        skybox.material = outsideSkyboxTexture;
    }

    void Start()
    {
        head = FindObjectOfType<HeadController>();
        if (head == null)
        {
            bannerRenderer.material = defaultMat;
            return;
        }

        switch (head.headSetup.type)
        {
            case HeadType.Agyo:
                bannerRenderer.material = agyoMat;
                break;
            case HeadType.Bastet:
                bannerRenderer.material = bastetMat;
                break;
            case HeadType.Flag:
                bannerRenderer.material = flagMat;
                break;
            case HeadType.Gaia:
                bannerRenderer.material = gaiaMat;
                break;
            case HeadType.Namazu:
                bannerRenderer.material = namazuMat;
                break;
            case HeadType.Skadi:
                bannerRenderer.material = skadiMat;
                break;
            case HeadType.Tezcatlipoca:
                bannerRenderer.material = tezcatlipocaMat;
                break;
            case HeadType.Zeus:
                bannerRenderer.material = zeusMat;
                break;
            // Any HeadType without a case here, including ones added later, falls back to
            // defaultMat.
            default:                
                bannerRenderer.material = defaultMat;
                break;
        }
    }

    void IntroLastPhase()
    {
        skybox.material = insideSkyboxTexture;
        // Deactivation runs before activation, so an object listed in both arrays ends up active.
        for (int i = 0; i < deactivateAfterIntro.Length; i++)
        {
            deactivateAfterIntro[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < activateAfterIntro.Length; i++)
        {
            activateAfterIntro[i].gameObject.SetActive(true);
        }
    }
}
