// Stand-in for the XWeaponTrail sword-trail effect (XftWeapon.XWeaponTrail): a component that is switched on and off.
using UnityEngine;

namespace XftWeapon
{
	public class XWeaponTrail : MonoBehaviour
	{
		public void Activate() { enabled = true; }
		public void Deactivate() { enabled = false; }
	}
}
