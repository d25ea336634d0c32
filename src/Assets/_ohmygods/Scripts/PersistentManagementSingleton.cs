/*
 * Keeps one instance across scene loads, tracked in its own static field apart from similar
 * classes.
 */
using UnityEngine;

public class PersistentManagementSingleton : MonoBehaviour
{
	static PersistentManagementSingleton _instance;
	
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
