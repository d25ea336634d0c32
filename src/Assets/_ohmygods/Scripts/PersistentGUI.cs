/*
 * Keeps one PersistentGUI across scene loads; later copies destroy their own GameObject in Awake.
 */
using UnityEngine;

public class PersistentGUI : MonoBehaviour
{
	static PersistentGUI _instance;
	
	protected void Awake()
	{
		if(_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(this);
		} else if(this != _instance){
			Destroy(gameObject);
		}
	}

}
