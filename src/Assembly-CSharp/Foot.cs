/*
 * Makes a thrown foot lethal: any trigger or collision contact with an object tagged PlayerModel
 * kills the PlayerController on that object's parent, if that player is still alive. The kill is
 * credited to the player set through SetThrownBy, with a stomp sound and a squash effect. Setting
 * processCollisions to false makes every contact a no-op.
 */
using UnityEngine;

public class Foot : MonoBehaviour 
{
    AudioManager audioManager;
    EffectManager effectManager;

    PlayerController thrownBy; 

	internal bool processCollisions = true;

    void Awake()
    {
        audioManager = GameManager.instance.audioManager;
        effectManager = SceneController.instance.matchController.effectManager;
    }

    void Start () 
	{
		
	}

	private void OnTriggerEnter(Collider collider)
	{
		ProcessCollision(collider.transform);
	}

	void OnCollisionEnter(Collision collision)
	{
		ProcessCollision(collision.transform);
	}

	internal void SetThrownBy(PlayerController thrownBy)
	{
		this.thrownBy = thrownBy;
	}

	void ProcessCollision(Transform transform)
	{
		if (!processCollisions)
        {
			return;
		}

		if (transform.CompareTag("PlayerModel")) //Enters only if the player type is a player model
        {
			// The tag sits on the model object, while the PlayerController sits on its parent.
			PlayerController playerCtrlr = transform.parent.GetComponent<PlayerController>(); 

			// Because of the alive check, later contacts with a player who is already dead play no
			// sound and give no second kill.
			if (playerCtrlr.characterHealth.IsAlive())
            {
				audioManager.PlaySfx(Assets.fx.impactLegStomp);
				effectManager.SpawnLegSquash(playerCtrlr.model.position);
				
                playerCtrlr.characterHealth.Die(thrownBy, AttackedWith.Leg);
			}
		}
	}


}
